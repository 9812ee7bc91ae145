/*
 * Saves and restores the layout of a tree of WinForms and DevExpress controls in an XmlRegistry.
 * SaveLayout and LoadLayout walk the tree the same way: depth-first from a root control,
 * descending only into the container types IfNeedSave accepts, and building each control's key by
 * appending its Name (or Text) to its parent's key under LAYOUT + separator + path. At each
 * control, fields whose declared type is a dock manager, tree list, grid view, nav bar or split
 * container go to type-specific helpers, and forms and panels get their position and size stored
 * as values. Dock, tree list, grid and nav bar layouts are written to separate files in the data
 * folder, and the registry keeps only each file's path. The single shared instance clears the
 * registry and deletes matching layout files when the stored layout version differs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraNavBar;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;

using PELDEBEX.Library.Registry;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    using Microsoft.Extensions.Logging;

    public class Layout
    {
        private static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodInfo.GetCurrentMethod()?.DeclaringType);

        public const double PreviewWidthRatio = 0.4;

        /// <summary>
        /// Root key of the most recent LoadLayout call, which Exists reads. It stays null until
        /// LoadLayout first runs.
        /// </summary>
        private string _registryPath;

        /// <summary>
        /// One pending step of the depth-first walk: the parent's registry key, the segment
        /// appended to it for this control (its Name or Text), and the control. The control's own
        /// key is RegPath + separator + Name.
        /// </summary>
        private class WalkingItem
        {
            public readonly Control Control;
            public readonly string RegPath;
            public readonly string Name;

            public WalkingItem(string parent, string inName, Control control)
            {
                RegPath = parent;
                Name = inName;
                Control = control;
            }
        }

        #region Singleton part

        private static Layout _instance;
        private static readonly object _instanceLock = new object();

        /// <summary>
        /// The instance is created under the lock on the first call. Concurrent first calls
        /// therefore share one Layout, and the constructor's version check runs once.
        /// </summary>
        public static Layout InstanceOf()
        {
            lock (_instanceLock)
                return _instance ?? (_instance = new Layout());
        }

        #endregion Singleton part

        /// <summary>
        /// Taken from Global.LayoutRegistry. Every load and store in this class goes through it.
        /// </summary>
        private readonly XmlRegistry _registry;

        /// <summary>
        /// Runs once per process through InstanceOf. It compares the stored layout version with the
        /// current one before any layout is read.
        /// </summary>
        private Layout()
        {
            _registry = Global.Global.LayoutRegistry;

            string version = _registry.LoadKey(Registry_Keys.LAYOUT, Registry_Keys.VERSION);

            // A missing or different version discards all saved layout. The registry is reset and
            // the component and tree layout files in the data folder are deleted, so no file from
            // the old scheme remains next to the new registry.
            if (string.IsNullOrEmpty(version) || version != Registry_Keys.LAYOUT_VERSION)
            {
                // A failure here, such as Directory.GetFiles throwing for a missing data folder,
                // is only logged. The new version is still stored below, so the cleanup is not
                // retried on the next start.
                try
                {
                    _registry.Reset();

                    var files = Directory.GetFiles(Global.Global.DataPath, Registry_Keys.COMPONENT_MASK);

                    foreach (var path in files)
                    {
                        Utils.Common.Disk.SafeDelete(path);
                    }

                    files = Directory.GetFiles(Global.Global.DataPath, Registry_Keys.TREE_MASK);

                    foreach (var path in files)
                    {
                        Utils.Common.Disk.SafeDelete(path);
                    }
                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "Exception occured:");
                }

                _registry.StoreKey(Registry_Keys.LAYOUT, Registry_Keys.VERSION, Registry_Keys.LAYOUT_VERSION);
            }
        }

        /// <summary>Loads layout to control using predefined full path. Only controls
        /// which are not null.</summary>
        /// <param name="path">Registry path</param>
        /// <param name="name">Name of form</param>
        /// <param name="control">Last known control</param>
        // execute synchroniz. with SAVE method
        public void LoadLayout(string path, string name, Control control)
        {
            logger.LogDebug("Loading form layout, path: [{path}], name: [{name}]...", path, name);

            // The root key is LAYOUT + separator + path, and it is kept for Exists. If nothing was
            // ever saved under it, the control tree keeps its designer layout.
            _registryPath = Registry_Keys.LAYOUT + Registry_Keys.PATH_SEPARATOR + path;

            if (!_registry.IfKeyExists(_registryPath))
                return;

            try
            {
                // An explicit stack replaces recursion. Children are pushed in collection order
                // and popped last-first, but each control has its own key, so the order matters
                // only when siblings share a name.
                var parent = new WalkingItem(_registryPath, name, control);
                var stack = new Stack();

                stack.Push(parent);

                while (stack.Count != 0)
                {
                    var item = (WalkingItem)stack.Pop();
                    var key = item.RegPath + Registry_Keys.PATH_SEPARATOR + item.Name;

                    // A control without a saved key is skipped together with all its descendants,
                    // because the continue comes before its children are pushed. A container added
                    // after the last save therefore restores nothing inside it.
                    if (!_registry.IfKeyExists(key))
                        continue;

                    // The runtime type is used, so fields declared on the concrete form or user
                    // control class are found.
                    Type type = item.Control.GetType();

                    //Auto detection
                    var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public
                            | BindingFlags.NonPublic | BindingFlags.GetField);

                    // GetFields with Instance, Public and NonPublic returns the type's own fields
                    // plus inherited public and protected ones, but not private fields of base
                    // classes. The field named PARENT_FIELD and null fields are skipped.
                    foreach (FieldInfo info in fields)
                    {
                        if (info.Name.EqualsInvariant(Registry_Keys.PARENT_FIELD)
                            || (info.GetValue(item.Control)) == null)
                        {
                            continue;
                        }

                        // Matching uses the declared field type. DockManager, GridView,
                        // NavBarControl and SplitContainerControl must match exactly, while
                        // TreeList also accepts subclasses. Each helper reads under the control's
                        // key plus the field name.
                        var fieldType = info.FieldType;

                        if (fieldType == typeof(DevExpress.XtraBars.Docking.DockManager))
                        {
                            LoadDockManager(key, info.Name, (DockManager)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(TreeList) || fieldType.IsSubclassOf(typeof(TreeList)))
                        {
                            LoadTreeList(key, info.Name, (TreeList)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraGrid.Views.Grid.GridView))
                        {
                            LoadGridView(key, info.Name, (GridView)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraNavBar.NavBarControl))
                        {
                            LoadNavBarControl(key, info.Name, (NavBarControl)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraEditors.SplitContainerControl))
                        {
                            LoadSplitContainer(key, info.Name, (SplitContainerControl)info.GetValue(item.Control));
                        }
                    }

                    // The control's own position is applied after its fields. item.RegPath +
                    // separator + item.Name is the same string as key, so these values sit beside
                    // the field subkeys.
                    if (type == typeof(Form) || type.IsSubclassOf(typeof(Form)))
                    {
                        Form form = (Form)item.Control;
                        LoadForm(item.RegPath, item.Name, form);
                    }
                    else if (type == typeof(XtraForm) || type.IsSubclassOf(typeof(XtraForm)))
                    {
                        XtraForm form = (XtraForm)item.Control;
                        LoadForm(item.RegPath, item.Name, form);
                    }
                    else if (type == typeof(System.Windows.Forms.Panel) 
                        || type.IsSubclassOf(typeof(System.Windows.Forms.Panel)))
                    {
                        Panel panel = (Panel)item.Control;
                        LoadPosition(item.RegPath, item.Name, panel);
                    }
                    else if (type == typeof(DevExpress.XtraEditors.PanelControl) 
                        || type.IsSubclassOf(typeof(DevExpress.XtraEditors.PanelControl)))
                    {
                        PanelControl panel = (PanelControl)item.Control;
                        LoadPosition(item.RegPath, item.Name, panel);
                    }
                    else if (type == typeof(DevExpress.XtraEditors.SplitContainerControl))
                    {
                        SplitContainerControl splitContainer = (SplitContainerControl)item.Control;
                        LoadSplitContainer(item.RegPath, item.Name, splitContainer);
                    }

                    Control.ControlCollection controls = item.Control.Controls;

                    // Only children accepted by IfNeedSave are visited. A child with neither Name
                    // nor Text is not visited, and neither are its descendants.
                    foreach (Control child in controls)
                    {
                        {
                            if (!IfNeedSave(child))
                                continue;

                            if (!string.IsNullOrEmpty(child.Name))
                            {
                                // Siblings with the same Name share one key and so read the same
                                // stored values.
                                stack.Push(new WalkingItem(key, child.Name, child));
                            }
                            else if (!string.IsNullOrEmpty(child.Text))
                            {
                                stack.Push(new WalkingItem(key, child.Text, child));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the rest of the walk, and the parts already applied stay in
                // effect.
                logger.LogError(ex, "Exception loading layout:");
            }
        }

        /// <summary>Writes control layout to a registry using predefined full path.
        /// Saves all controls (at any depth) except the field named
        /// <see cref="Registry_Keys.PARENT_FIELD"/>.</summary>
        /// <param name="path">Registry path</param>
        /// <param name="name">Name of form</param>
        /// <param name="control">Last known control</param>
        // execute synchroniz. with LOAD method
        public void SaveLayout(string path, string name, Control control)
        {
            // When the current connection's Unsafe flag is set, nothing is written and the stored
            // layout stays as it was.
            if (Global.Global.CurrentConnection.Unsafe)
            {
                logger.LogDebug("Preview layout not saved in preview mode");
                return;
            }

            logger.LogDebug("Saving layout for path: [{path}], name: [{name}]...", path, name);

            try
            {
                // Uses the same key scheme and walk as LoadLayout, so each value lands where
                // LoadLayout looks for it. Unlike loading, no key is checked for existence before
                // writing.
                var parent = new WalkingItem(Registry_Keys.LAYOUT + Registry_Keys.PATH_SEPARATOR + path, name, control);
                var stack = new Stack();

                stack.Push(parent);

                while (stack.Count != 0)
                {
                    WalkingItem item = (WalkingItem)stack.Pop();
                    string key = item.RegPath + Registry_Keys.PATH_SEPARATOR + item.Name;
                    Type type = item.Control.GetType();

                    //Auto detection
                    var fields = type.GetFields(BindingFlags.Instance | BindingFlags.Public
                            | BindingFlags.NonPublic | BindingFlags.GetField);

                    // The field filter and type matching must stay in step with LoadLayout, or
                    // saved entries will not be found on load.
                    foreach (FieldInfo info in fields)
                    {
                        if (info.Name.EqualsInvariant(Registry_Keys.PARENT_FIELD)
                            || info.GetValue(item.Control) == null)
                        {
                            continue;
                        }

                        var fieldType = info.FieldType;

                        if (fieldType == typeof(DevExpress.XtraBars.Docking.DockManager))
                        {
                            SaveDockManager(key, info.Name, (DockManager)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(TreeList) || fieldType.IsSubclassOf(typeof(TreeList)))
                        {
                            SaveTreeList(key, info.Name, (TreeList)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraGrid.Views.Grid.GridView))
                        {
                            SaveGridView(key, info.Name, (GridView)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraNavBar.NavBarControl))
                        {
                            SaveNavBarControl(key, info.Name, (NavBarControl)info.GetValue(item.Control));
                        }
                        else if (fieldType == typeof(DevExpress.XtraEditors.SplitContainerControl))
                        {
                            SaveSplitContainer(key, info.Name, (SplitContainerControl)info.GetValue(item.Control));
                        }
                    }

                    // Forms go through SaveForm and edge-docked panels through SavePosition, both
                    // under the control's own key.
                    if (type == typeof(Form) 
                        || type.IsSubclassOf(typeof(Form)))
                    {
                        Form form = (Form)item.Control;
                        SaveForm(item.RegPath, item.Name, form);
                    }
                    else if (type == typeof(XtraForm) 
                        || type.IsSubclassOf(typeof(XtraForm)))
                    {
                        XtraForm form = (XtraForm)item.Control;
                        SaveForm(item.RegPath, item.Name, form);
                    }
                    else if (type == typeof(Panel) 
                        || type.IsSubclassOf(typeof(Panel)))
                    {
                        Panel panel = (Panel)item.Control;
                        SavePosition(item.RegPath, item.Name, panel);
                    }
                    else if (type == typeof(PanelControl) 
                        || type.IsSubclassOf(typeof(PanelControl)))
                    {
                        PanelControl panel = (PanelControl)item.Control;
                        SavePosition(item.RegPath, item.Name, panel);
                    }
                    else if (type == typeof(DevExpress.XtraEditors.SplitContainerControl))
                    {
                        SplitContainerControl splitContainer = (SplitContainerControl)item.Control;
                        SaveSplitContainer(item.RegPath, item.Name, splitContainer);
                    }

                    Control.ControlCollection controls = item.Control.Controls;

                    // Siblings sharing a Name, or lacking a Name but sharing a Text, map to one
                    // key, so whichever is written last replaces the other's values.
                    foreach (Control child in controls)
                    {
                        if (!IfNeedSave(child))
                            continue;

                        if (!string.IsNullOrEmpty(child.Name))
                        {
                            stack.Push(new WalkingItem(key, child.Name, child));
                        }
                        else if (!string.IsNullOrEmpty(child.Text))
                        {
                            stack.Push(new WalkingItem(key, child.Text, child));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the walk. Values already stored remain, so the registry can
                // hold a partial layout.
                logger.LogError(ex, "Layout.SaveLayout: exception occured:");
            }
        }

        /// <summary>Checks whether layout registry key exists.</summary>
        public bool Exists()
        {
            // Checks the root key of the most recent LoadLayout call, not any key that SaveLayout
            // wrote.
            return _registry.IfKeyExists(_registryPath);
        }

        /// <summary>Loads form position from registry and changes the form accordingly.</summary>
        /// <param name="path">Registry path</param>
        /// <param name="name">Registry key name</param>
        private void LoadForm(string path, string name, Form form)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                int x = _registry.LoadInt(key, Registry_Keys.X_VALUE);
                int y = _registry.LoadInt(key, Registry_Keys.Y_VALUE);

                // Negative coordinates are ignored and the form keeps its StartPosition.
                // StartPosition must be Manual for an assigned Location to take effect when the
                // form is shown.
                if (x >= 0 && y >= 0)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    form.Location = new Point(x, y);
                }

                int width = _registry.LoadInt(key, Registry_Keys.WIDTH_VALUE);
                int height = _registry.LoadInt(key, Registry_Keys.HEIGHT_VALUE);

                // Size is applied only when both dimensions are positive. A stored 0 in either
                // keeps the current size.
                if ((width > 0) && (height > 0))
                    form.Size = new Size(width, height);

                object state = _registry.LoadEnum(key, Registry_Keys.WINDOW_STATE_VALUE, typeof(FormWindowState));

                // A saved Minimized state is never applied, so a form saved while minimized
                // reopens in its current WindowState. Normal and Maximized are restored.
                if ((state != null) && ((FormWindowState)state != FormWindowState.Minimized))
                    form.WindowState = (FormWindowState)state;
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading form layout:");
            }
        }

        /// <summary>Writes form layout to registry using specified keys.</summary>
        /// <param name="path">Registry path</param>
        /// <param name="name">Registry key name</param>
        /// <param name="form">System.Windows.Form to store layout from</param>
        private void SaveForm(string path, string name, Form form)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                // Location and size are stored as they are, whatever the WindowState. LoadForm
                // later drops negative coordinates and non-positive sizes.
                _registry.StoreInt(key, Registry_Keys.X_VALUE, form.Location.X);
                _registry.StoreInt(key, Registry_Keys.Y_VALUE, form.Location.Y);

                _registry.StoreInt(key, Registry_Keys.WIDTH_VALUE, form.Width);
                _registry.StoreInt(key, Registry_Keys.HEIGHT_VALUE, form.Height);

                _registry.StoreEnum(key, Registry_Keys.WINDOW_STATE_VALUE, form.WindowState);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving form layout:");
            }
        }

        /// <summary>Silently tries to load XML and apply since there is no
        /// danger left while trying to break something.</summary>
        /// <remarks>This method throws an exception while loading
        /// XML if docking count is changed in source code</remarks>
        /// <param name="path">Registry path</param>
        /// <param name="name">Registry key name</param>
        private void LoadDockManager(string path, string name, DockManager manager)
        {
            // The registry holds only the path of a layout file. An empty value or a missing file
            // leaves the manager unchanged.
            string key = path + Registry_Keys.PATH_SEPARATOR + name;

            string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

            if (string.IsNullOrEmpty(xml))
                return;

            if (!File.Exists(xml))
                return;

            try
            {
                manager.RestoreLayoutFromXml(xml);
            }
            catch (Exception ex)
            {
                // A file that cannot be applied is deleted. The next load then finds no file and
                // returns early, and the next save writes a file under a fresh name.
                logger.LogError(ex, "Error loading dock manager layout:");

                try
                {
                    File.Delete(xml);
                }
                catch (Exception ex1)
                {
                    logger.LogError(ex1, "Error deleting layout file:");
                }
            }
        }

        /// <summary>
        /// Reuses the recorded file path while that file still exists. Otherwise it picks DataPath
        /// + separator + new GUID + ".xml". For example, an entry pointing to a deleted file gets a
        /// new GUID name, and the registry is updated to that name after the write.
        /// </summary>
        private void SaveDockManager(string path, string name, DockManager manager)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

                if (string.IsNullOrEmpty(xml) || !File.Exists(xml))
                {
                    xml = string.Format("{0}{1}{2}.xml", Global.Global.DataPath,
                        Path.DirectorySeparatorChar, Guid.NewGuid());
                }

                //If exists we delete it so as to be able to save, othewise
                //no need to set the file exist
                if (File.Exists(xml))
                    File.Delete(xml);

                manager.SaveLayoutToXml(xml);

                // Stored only after the write returns, so a failed write leaves the previous
                // registry entry in place.
                _registry.StoreKey(key, Registry_Keys.LAYOUT_FILE, xml);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving dock manager layout:");
            }
        }

        /// <summary>
        /// Follows the same pattern as LoadDockManager: it restores from the recorded file and
        /// deletes that file if the restore throws.
        /// </summary>
        private void LoadTreeList(string path, string name, TreeList grid)
        {
            string key = path + Registry_Keys.PATH_SEPARATOR + name;

            string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

            if (string.IsNullOrEmpty(xml))
                return;

            if (!File.Exists(xml))
                return;

            try
            {
                grid.RestoreLayoutFromXml(xml);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading tree list layout:");

                try
                {
                    File.Delete(xml);
                }
                catch (Exception ex1)
                {
                    logger.LogError(ex1, "Error deleting layout file:");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveDockManager, but new file names end in ".tree".
        /// </summary>
        private void SaveTreeList(string path, string name, TreeList grid)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

                if (string.IsNullOrEmpty(xml) || !File.Exists(xml))
                {
                    xml = string.Format("{0}{1}{2}.tree", Global.Global.DataPath,
                        Path.DirectorySeparatorChar, Guid.NewGuid());
                }

                //If exists we delete it so as to be able to save, othewise
                //no need to set the file exists
                if (File.Exists(xml))
                    File.Delete(xml);

                grid.SaveLayoutToXml(xml);

                _registry.StoreKey(key, Registry_Keys.LAYOUT_FILE, xml);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving tree list layout:");
            }
        }

        /// <summary>
        /// Mirrors LoadTreeList for a grid view, including deleting a file that fails to restore.
        /// </summary>
        private void LoadGridView(string path, string name, GridView view)
        {
            string key = path + Registry_Keys.PATH_SEPARATOR + name;

            string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

            if (string.IsNullOrEmpty(xml))
                return;

            if (!File.Exists(xml))
                return;

            try
            {
                view.RestoreLayoutFromXml(xml);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading view layout:");

                try
                {
                    File.Delete(xml);
                }
                catch (Exception ex1)
                {
                    logger.LogError(ex1, "Error deleting layout file:");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveDockManager for a grid view.
        /// </summary>
        private void SaveGridView(string path, string name, GridView view)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

                if (string.IsNullOrEmpty(xml) || !File.Exists(xml))
                {
                    // New grid view files also get the ".tree" extension, the same as tree list
                    // files.
                    xml = string.Format("{0}{1}{2}.tree", Global.Global.DataPath,
                        Path.DirectorySeparatorChar, Guid.NewGuid());
                }

                //If exists we delete it so as to be able to save, othewise
                //no need to set the file exists
                if (File.Exists(xml))
                    File.Delete(xml);

                view.SaveLayoutToXml(xml);

                _registry.StoreKey(key, Registry_Keys.LAYOUT_FILE, xml);

            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving view layout:");
            }
        }

        /// <summary>
        /// Restores through the nav bar's RestoreFromXml. As with the other layout files, a failure
        /// deletes the file.
        /// </summary>
        private void LoadNavBarControl(string path, string name, NavBarControl control)
        {
            string key = path + Registry_Keys.PATH_SEPARATOR + name;

            string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

            if (string.IsNullOrEmpty(xml))
                return;

            if (!File.Exists(xml))
                return;

            try
            {
                control.RestoreFromXml(xml);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading NavBar layout:");

                try
                {
                    File.Delete(xml);
                }
                catch (Exception ex1)
                {
                    logger.LogError(ex1, "Error deleting layout file:");
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SaveDockManager, writing through SaveToXml.
        /// </summary>
        private void SaveNavBarControl(string path, string name, NavBarControl control)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                string xml = _registry.LoadKey(key, Registry_Keys.LAYOUT_FILE);

                if (string.IsNullOrEmpty(xml) || !File.Exists(xml))
                {
                    // New nav bar files get the ".navbar" extension.
                    xml = string.Format("{0}{1}{2}.navbar", Global.Global.DataPath,
                        Path.DirectorySeparatorChar, Guid.NewGuid());
                }

                //If exists we delete it so as to be able to save, othewise
                //no need to set the file exists
                if (File.Exists(xml))
                    File.Delete(xml);

                control.SaveToXml(xml);

                _registry.StoreKey(key, Registry_Keys.LAYOUT_FILE, xml);

            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving NavBar layout:");
            }
        }

        private void LoadPosition(string path, string name, Control control)
        {
            try
            {
                // Only controls docked to one edge (Top, Bottom, Left or Right) are restored.
                // Undocked and Fill-docked controls keep their layout, and SavePosition applies
                // the same filter, so no values exist for them.
                if (control.Dock == DockStyle.None || control.Dock == DockStyle.Fill)
                    return;

                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                // Left | Top
                int x = _registry.LoadInt(key, Registry_Keys.X_VALUE);
                int y = _registry.LoadInt(key, Registry_Keys.Y_VALUE);
                // Applies the same non-negative coordinate check and positive size check as
                // LoadForm.
                if (x >= 0 && y >= 0)
                {
                    control.Location = new Point(x, y);
                }

                // Size
                int width = _registry.LoadInt(key, Registry_Keys.WIDTH_VALUE);
                int height = _registry.LoadInt(key, Registry_Keys.HEIGHT_VALUE);
                if ((width > 0) && (height > 0))
                {
                    control.Size = new Size(width, height);
                }

            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading position layout:");
            }
        }

        private void SavePosition(string path, string name, Control control)
        {
            try
            {
                // This filter must match LoadPosition's, so values are stored only for edge-docked
                // controls.
                if (control.Dock == DockStyle.None || control.Dock == DockStyle.Fill)
                    return;

                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                // Left | Top
                _registry.StoreInt(key, Registry_Keys.X_VALUE, control.Location.X);
                _registry.StoreInt(key, Registry_Keys.Y_VALUE, control.Location.Y);

                // Size
                _registry.StoreInt(key, Registry_Keys.WIDTH_VALUE, control.Size.Width);
                _registry.StoreInt(key, Registry_Keys.HEIGHT_VALUE, control.Size.Height);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving position layout:");
            }
        }

        private void LoadSplitContainer(string path, string name, SplitContainerControl control)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                // Orientation is restored first because the extent used below depends on it.
                bool? horizontal = _registry.LoadNullableBool(key, Registry_Keys.HORIZONTAL);
                if (horizontal.HasValue)
                {
                    control.Horizontal = horizontal.Value;
                }

                double? splitterPositionOnPercentage = _registry.LoadNullableDouble(key, Registry_Keys.SPLITTER_POSITION_ON_PERCENTAGE);
                if (splitterPositionOnPercentage.HasValue)
                {
                    // The splitter is stored as a fraction of the width when horizontal and of the
                    // height otherwise, so it scales with the container. For example, 0.25 on an
                    // 800-pixel-wide horizontal container gives 200. On a 300-pixel one it gives
                    // 75, which is raised to the floor of 100.
                    int extent = control.Horizontal 
                        ? control.Width 
                        : control.Height;

                    // The int cast truncates the product, and Math.Max keeps the splitter at 100
                    // pixels or more.
                    control.SplitterPosition = Math.Max(100, (int)(splitterPositionOnPercentage.Value * extent));

                }
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error loading splitter position layout:");
            }
        }

        private void SaveSplitContainer(string path, string name, SplitContainerControl control)
        {
            try
            {
                string key = path + Registry_Keys.PATH_SEPARATOR + name;

                // Uses the same orientation rule as LoadSplitContainer, so the fraction is read
                // back against the same dimension.
                int extent = control.Horizontal 
                    ? control.Width 
                    : control.Height;
                // For example, SplitterPosition 240 in a 960-pixel-wide horizontal container
                // stores 0.25. The division is in double, so an extent of 0 gives infinity or NaN
                // rather than an exception.
                double splitterPositionOnPercentage = (double)control.SplitterPosition / extent;

                _registry.StoreDouble(key, Registry_Keys.SPLITTER_POSITION_ON_PERCENTAGE, splitterPositionOnPercentage);
                _registry.StoreBool(key, Registry_Keys.HORIZONTAL, control.Horizontal);
            }
            catch (Exception ex)
            {
                logger.LogError(ex, "Error saving splitter position layout:");
            }
        }

        /// <summary>Checks whether to save control.</summary>
        private bool IfNeedSave(Control control)
        {
            // Decides which children both walks visit, for loading as well as saving: forms,
            // panels, user controls, and tab controls and pages from WinForms and DevExpress,
            // including subclasses. Other controls are not visited, so their fields and children
            // are neither saved nor loaded.
            Type type = control.GetType();

            return type == typeof(System.Windows.Forms.Form)
                    || type.IsSubclassOf(typeof(System.Windows.Forms.Form))
                    || type == typeof(System.Windows.Forms.Panel)
                    || type.IsSubclassOf(typeof(System.Windows.Forms.Panel))
                    || type == typeof(System.Windows.Forms.UserControl)
                    || type.IsSubclassOf(typeof(System.Windows.Forms.UserControl))
                    || type == typeof(DevExpress.XtraEditors.XtraForm)
                    || type.IsSubclassOf(typeof(DevExpress.XtraEditors.XtraForm))
                    || type == typeof(DevExpress.XtraEditors.PanelControl)
                    || type.IsSubclassOf(typeof(DevExpress.XtraEditors.PanelControl))
                    || type == typeof(DevExpress.XtraEditors.XtraUserControl)
                    || type.IsSubclassOf(typeof(DevExpress.XtraEditors.XtraUserControl))
                    || type == typeof(DevExpress.XtraTab.XtraTabControl)
                    || type.IsSubclassOf(typeof(DevExpress.XtraTab.XtraTabControl))
                    || type == typeof(DevExpress.XtraTab.XtraTabPage)
                    || type.IsSubclassOf(typeof(DevExpress.XtraTab.XtraTabPage))
                    || type == typeof(System.Windows.Forms.TabControl)
                    || type.IsSubclassOf(typeof(System.Windows.Forms.TabControl))
                    || type == typeof(System.Windows.Forms.TabPage)
                    || type.IsSubclassOf(typeof(System.Windows.Forms.TabPage));
        }
    }
}
