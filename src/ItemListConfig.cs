/*
 * Keeps per-user display settings for fourteen item lists as static ItemListConfig fields, from
 * Email to SMS. Each list is stored as an XML string in the user registry under
 * Global.Global.SubKey, with one key per list. The static constructor makes every field non-null
 * before LoadConfig runs. LoadConfig replaces each field with the stored value or a default, and
 * SaveConfig serializes all fourteen back. Loading patches XML that lacks some newer elements, and
 * a failed read writes a default back so the next load succeeds.
 */
using System;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.Client.Utility;
using PELDEBEX.Utils.Common;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The instance holds no state of its own, since every list setting is static; the singleton
    /// exists to expose LoadConfig and SaveConfig through IClientConfig.
    /// </summary>
    public class ItemList : IClientConfig
    {
        private static ItemList _instance;
        private static readonly object SyncRoot = new object();

        public static ItemListConfig Email;
        public static ItemListConfig Calendar;
        public static ItemListConfig Note;
        public static ItemListConfig Recording;
        public static ItemListConfig Phone;
        public static ItemListConfig Task;
        public static ItemListConfig Opportunity;
        public static ItemListConfig Invoice;
        public static ItemListConfig Waybill;
        public static ItemListConfig Ticket;
        public static ItemListConfig Roster;
        public static ItemListConfig Gathering;
        public static ItemListConfig SavedSearch;
        public static ItemListConfig SMS;

        public static ItemList InstanceOf()
        {
            lock (SyncRoot)
            {
                // The instance is created lazily on the first call, and the lock keeps concurrent
                // first calls from building two.
                return _instance ?? (_instance = new ItemList());
            }
        }

        private ItemList()
        {
        }

        /// <summary>
        /// Until LoadConfig runs, each list gets a plain ItemListConfig: both show options are Both
        /// and the other members keep their type defaults.
        /// </summary>
        static ItemList()
        {
            Email = new ItemListConfig();
            Calendar = new ItemListConfig();
            Note = new ItemListConfig();
            Recording = new ItemListConfig();
            Phone = new ItemListConfig();
            Task = new ItemListConfig();
            Opportunity = new ItemListConfig();
            Invoice = new ItemListConfig();
            Waybill = new ItemListConfig();
            Ticket = new ItemListConfig();
            Roster = new ItemListConfig();
            Gathering = new ItemListConfig();
            SavedSearch = new ItemListConfig();
            SMS = new ItemListConfig();
        }

        /// <summary>
        /// Every key is loaded with the default showAllDay of true, so any list that falls back
        /// uses the DateRangeType.All default.
        /// </summary>
        public void LoadConfig()
        {
            Email = LoadConfig(ItemListForm.EmailKey);
            Calendar = LoadConfig(ItemListForm.CalendarKey);
            Note = LoadConfig(ItemListForm.NoteKey);
            Recording = LoadConfig(ItemListForm.RecordingKey);
            Phone = LoadConfig(ItemListForm.PhoneKey);
            Opportunity = LoadConfig(ItemListForm.OpportunityKey);
            Invoice = LoadConfig(ItemListForm.InvoiceKey);
            Waybill = LoadConfig(ItemListForm.WaybillKey);
            Task = LoadConfig(ItemListForm.TaskKey);
            Ticket = LoadConfig(ItemListForm.TicketKey);
            Roster = LoadConfig(ItemListForm.RosterKey);
            Gathering = LoadConfig(ItemListForm.GatheringKey);
            SavedSearch = LoadConfig(ItemListForm.SavedSearchKey);
            SMS = LoadConfig(ItemListForm.SMSKey);
            
        }

        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// Presence checks use an ordinal substring search on the raw XML before deserializing,
        /// because the deserialized object cannot tell an absent element from a stored false. For
        /// example, XML without a &lt;ShowLost&gt; element leaves ShowLost at the constructor's
        /// false, and the check below turns it to true. If the registry returns null, the first
        /// IndexOf throws and control goes to the catch block.
        /// </summary>
        public ItemListConfig LoadConfig(string key, bool showAllDay = true)
        {
            try
            {
                var xml = Global.Global.UserRegistry.LoadKey(Global.Global.SubKey, key);
                var isTopMostSupport = xml.IndexOf("<TopMost>", StringComparison.Ordinal) > -1;
                var isShowLostSupport = xml.IndexOf("<ShowLost>", StringComparison.Ordinal) > -1;
                var isShowCompletedSupport = xml.IndexOf("<ShowCompleted>", StringComparison.Ordinal) > -1;
                var isShowClosedSupport = xml.IndexOf("<ShowClosed>", StringComparison.Ordinal) > -1;
                var config = (ItemListConfig)XmlDataClass.FromXml(typeof(ItemListConfig), xml);

                // Each missing element gets the same value GetDefault uses: TopMost, ShowLost and
                // ShowCompleted become true, and ShowClosed becomes false.
                if (!isTopMostSupport)
                    config.TopMost = true;
                if (!isShowLostSupport)
                    config.ShowLost = true;
                if (!isShowCompletedSupport)
                    config.ShowCompleted = true;
                if (!isShowClosedSupport)
                    config.ShowClosed = false;

                return config;
            }
            catch (Exception exception)
            {
                // Any failure lands here, including a missing value or malformed XML.
                Logger.LogError(exception, "LoadDataViewConfig err, key:{0}", key);

                var configDefault = ItemListConfig.GetDefault(showAllDay);

                // Overwriting the stored value with the default means the next load parses cleanly
                // instead of failing again.
                Global.Global.UserRegistry.StoreString(Global.Global.SubKey, key, XmlDataClass.ToXml(configDefault));

                return configDefault;
            }
        }

        /// <summary>
        /// Writes all fourteen lists every time, each under the same key LoadConfig reads it from,
        /// so a load after a save round-trips every list.
        /// </summary>
        public void SaveConfig()
        {
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.EmailKey, XmlDataClass.ToXml(Email));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.CalendarKey, XmlDataClass.ToXml(Calendar));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.NoteKey, XmlDataClass.ToXml(Note));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.RecordingKey, XmlDataClass.ToXml(Recording));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.PhoneKey, XmlDataClass.ToXml(Phone));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.OpportunityKey, XmlDataClass.ToXml(Opportunity));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.InvoiceKey, XmlDataClass.ToXml(Invoice));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.WaybillKey, XmlDataClass.ToXml(Waybill));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.TaskKey, XmlDataClass.ToXml(Task));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.TicketKey, XmlDataClass.ToXml(Ticket));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.RosterKey, XmlDataClass.ToXml(Roster));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.GatheringKey, XmlDataClass.ToXml(Gathering));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey,ItemListForm.SavedSearchKey , XmlDataClass.ToXml(SavedSearch));
            Global.Global.UserRegistry.StoreString(Global.Global.SubKey, ItemListForm.SMSKey, XmlDataClass.ToXml(SMS));
        }
    }

    /// <summary>
    /// Serialized to and from XML as a whole object, so every public settable property becomes part
    /// of the stored format that ItemList.LoadConfig inspects.
    /// </summary>
    [Serializable]
    public class ItemListConfig
    {
        private DateValue _dateValue;
        private bool _showPreview;
        private bool _topMost;
        private OpportunityShowOptions _opportunityShowOptions;
        private bool _showLost;
        private bool _showCompleted;
        private bool _showClosed;
        private InvoiceShowOption _invoiceShowOption;
        private ItemDirection _contactItemDirection;
        private ItemDirection _companyItemDirection;

        public DateValue DateValue
        {
            get { return _dateValue; }
            set { _dateValue = value; }
        }

        public bool ShowPreview
        {
            get { return _showPreview; }
            set { _showPreview = value; }
        }

        public bool TopMost
        {
            get { return _topMost; }
            set { _topMost = value; }
        }

        public OpportunityShowOptions OpportunityShowOptions
        {
            get { return _opportunityShowOptions; }
            set { _opportunityShowOptions = value; }
        }

        public bool ShowLost
        {
            get { return _showLost; }
            set { _showLost = value; }
        }

        public bool ShowCompleted
        {
            get { return _showCompleted; }
            set { _showCompleted = value; }
        }

        public bool ShowClosed
        {
            get { return _showClosed; }
            set { _showClosed = value; }
        }

        public InvoiceShowOption InvoiceShowOption
        {
            get { return _invoiceShowOption; }
            set { _invoiceShowOption = value; }
        }

        public ItemDirection ContactItemDirection
        {
            get { return _contactItemDirection; }
            set { _contactItemDirection = value; }
        }

        public ItemDirection CompanyItemDirection
        {
            get { return _companyItemDirection; }
            set { _companyItemDirection = value; }
        }

        /// <summary>
        /// Callers change entries rather than swapping the dictionary; the setter is there for
        /// XmlSerializer, which writes and reads only the properties it can set.
        /// </summary>
        private SerializableDictionary<EntityType,ItemDirection> _itemDirections =
            new SerializableDictionary<EntityType, ItemDirection>();

        public SerializableDictionary<EntityType,ItemDirection> ItemDirections
        {
            get { return _itemDirections; }
            set { _itemDirections = value; }
        }

        /// <summary>
        /// Keyed like ItemDirections, starts empty, and is exposed with a setter in the same way so
        /// the serializer can restore it.
        /// </summary>
        private SerializableDictionary<EntityType,EntityLevel> _entityLevels =
            new SerializableDictionary<EntityType, EntityLevel>();

        public SerializableDictionary<EntityType,EntityLevel> EntityLevels
        {
            get { return _entityLevels; }
            set { _entityLevels = value; }
        }

        /// <summary>
        /// Deserialized configs that lack the two show options therefore come back as Both, while
        /// the bool options start false.
        /// </summary>
        public ItemListConfig()
        {
            OpportunityShowOptions = OpportunityShowOptions.Both;
            InvoiceShowOption = InvoiceShowOption.Both;
        }

        /// <summary>
        /// An entity type with no stored entry reads as ItemDirection.Both, so an empty dictionary
        /// behaves like Both for every type.
        /// </summary>
        public ItemDirection GetItemDirection(EntityType entityType)
        {
            if (ItemDirections.TryGetValue(entityType, out var itemDirection)) return itemDirection;

            return ItemDirection.Both;
        }

        /// <summary>
        /// The indexer adds a new entry or overwrites an existing one, so setting the same type
        /// twice keeps only the last value.
        /// </summary>
        public void SetItemDirection(EntityType entityType,ItemDirection itemDirection)
        {
            ItemDirections[entityType] = itemDirection;
        }

        /// <summary>
        /// An entity type with no stored entry falls back to EntityLevel.Item.
        /// </summary>
        public EntityLevel GetEntityLevel(EntityType entityType)
        {
            if (EntityLevels.TryGetValue(entityType, out var itemDirection)) return itemDirection;

            return EntityLevel.Item;
        }

        public void SetEntityLevel(EntityType entityType, EntityLevel itemDirection)
        {
            EntityLevels[entityType] = itemDirection;
        }

        /// <summary>
        /// showAllDay chooses the date range: true gives DateRangeType.All and false gives
        /// Next7Days. Both dictionaries start empty, so the per-type getters return their
        /// fallbacks.
        /// </summary>
        public static ItemListConfig GetDefault(bool showAllDay)
        {
            return new ItemListConfig
            {
                DateValue = showAllDay ? new DateValue(DateRangeType.All) : new DateValue(DateRangeType.Next7Days),
                ShowPreview = true,
                TopMost = true,
                ShowLost = true,
                ShowCompleted = true,
                ShowClosed = false,
                OpportunityShowOptions = OpportunityShowOptions.Both,
                InvoiceShowOption = InvoiceShowOption.Both,
                ContactItemDirection = ItemDirection.Both,
                CompanyItemDirection = ItemDirection.Both,
            };
        }
    }
}
