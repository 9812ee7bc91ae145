// Stand-in for DevExpress: how the stand-in components write their layout to a file and read it
// back.
using System.IO;
using System.Xml.Linq;

namespace DevExpress
{
    internal static class LayoutFile
    {
        private const string Root = "layout";

        public static void Write(string path, string component, string state)
        {
            new XDocument(new XElement(Root, new XAttribute("component", component), state ?? string.Empty)).Save(path);
        }

        /// <summary>Reads the state written for component; throws on a file that holds none.</summary>
        public static string Read(string path, string component)
        {
            var root = XDocument.Load(path).Root;
            if (root.Name != Root || (string)root.Attribute("component") != component)
            {
                throw new InvalidDataException($"{path} holds no {component} layout.");
            }

            return root.Value;
        }
    }
}
