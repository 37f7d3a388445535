/*
 * Models a named UI object (a menu or a method here) as a kind, a name, an id and a fixed array of
 * attribute slots indexed by attribute type id. The subclass constructors fill slots by their enum
 * numbers, and every bulk operation (SetId, SetOnline, MarkDirty, Recalc, ClearCopiedRef) loops
 * over the slots and skips the null ones. Copying goes through the virtual Copy and the copy
 * constructor, which marks the source with its new copy and reuses an attribute's existing copy.
 * ClearCopiedRef resets those marks between copy rounds.
 */
using System;
namespace DeviceDriver
{

    public class CTLO : System.IComparable
    {
        #region member declarations and constructor

        /// <summary>
        /// Slot count of the attribute array; an attribute type id must lie in 0..12 to be used as
        /// an index.
        /// </summary>
        public const int _ciMaxAttributes = 13;

        private Types.eTLOKind _enKind = Types.eTLOKind.eTKUnknown;
        private string _sIdName = string.Empty; //name is unique, e.g. _c
        private Int16 _shTloId = 0; //id is 0-based, later on unique
        /// <summary>
        /// A null slot means the object has no attribute of that type, e.g. a menu built without
        /// help.
        /// </summary>
        protected CAttr[] _CAttrs = new CAttr[_ciMaxAttributes];
        /// <summary>
        /// Set on the source by the copy constructor to point at its newest copy, and reset by
        /// ClearCopiedRef.
        /// </summary>
        protected CTLO _CopiedRef = null;

        public CTLO(Types.eTLOKind eKind, string sIdName)
        {
            _enKind = eKind;
            _sIdName = sIdName;
        }

        /// <summary>
        /// Deep copy in which an attribute that already reports a copy is reused rather than copied
        /// again, so attributes shared between objects stay shared among the copies. If copied refs
        /// are still set from an earlier round, those older copies are reused, so ClearCopiedRef
        /// belongs between rounds.
        /// </summary>
        public CTLO(CTLO src)
        {
            _enKind = src._enKind;
            _sIdName = src._sIdName;
            _shTloId = src._shTloId;
            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = src._CAttrs[i];
                if (attr != null)
                {
                    if (attr.GetCopiedRef() != null)
                    {
                        _CAttrs[i] = attr.GetCopiedRef();
                    }
                    else
                    {
                        _CAttrs[i] = attr.Copy();
                    }
                }
            }
            // Lets later code find this copy from the source through GetCopiedRef.
            src._CopiedRef = this;
        }

        #endregion

        #region public methods

        public CTLO GetCopiedRef()
        {
            return _CopiedRef;
        }

        /// <summary>
        /// Resets this object's mark and each attribute's, ready for a fresh copy round.
        /// </summary>
        public void ClearCopiedRef()
        {
            _CopiedRef = null;

            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = _CAttrs[i];
                if (attr != null)
                {
                    attr.ClearCopiedRef();
                }
            }
        }

        /// <summary>
        /// Pushes the id into every present attribute, so the attributes and their owner report the
        /// same id.
        /// </summary>
        public void SetId(Int16 shTloId)
        {
            _shTloId = shTloId;

            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = _CAttrs[i];
                if (attr != null)
                {
                    _CAttrs[i].SetTloId(_shTloId);
                }
            }
        }

        /// <summary>
        /// The base has no copy of its own and returns null; the subclasses override this with
        /// their copy constructor.
        /// </summary>
        public virtual CTLO Copy()
        {
            return null;
        }

        /// <summary>
        /// GetAttr
        /// Query a attribute object.
        /// </summary>
        /// <param name="iAttributeTypeId">Attribute ID of requested type of attribut, e.g. Label.
        /// </param>
        /// <returns>
        /// Attribute object for a attribut type.
        /// </returns>
        public CAttr GetAttr(Int16 iAttributeTypeId)
        {
            // No range check: an id outside 0..12 throws IndexOutOfRangeException, and a valid id
            // for an empty slot returns null.
            return _CAttrs[iAttributeTypeId];
        }

        /// <summary>
        /// Switches only the attributes without single storage to the online data set;
        /// single-storage attributes keep their index.
        /// </summary>
        public void SetOnline()
        {
            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = _CAttrs[i];
                if (attr != null)
                {
                    if (!attr.SingleStorage)
                    {
                        _CAttrs[i].OnOffline = Types.eOnOfflineIdx.online;
                    }
                }
            }
        }

        /// <summary>
        /// MarkDirty
        /// All available, ie. not NULL, attributes are set dirty.
        /// Used by CDataBase.DoNow, et.al.
        /// </summary>
        public void MarkDirty()
        {
            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = _CAttrs[i];
                if (attr != null)
                {
                    attr.MarkDirty();
                }
            }
        }

        /// <summary>
        /// Recalc the RefreshResult
        /// </summary>
        public void Recalc()
        {
            for (int i = 0; i < _ciMaxAttributes; i++)
            {
                CAttr attr = _CAttrs[i];
                if (attr != null)
                {
                    attr.Recalc();
                }
            }
        }

        #endregion

        #region properties

        public string Name
        {
            get { return _sIdName; }
        }

        public Int16 TloId
        {
            get { return _shTloId; }
        }

        public Types.eTLOKind Kind
        {
            get { return _enKind; }
        }

        #endregion

        #region IComparable Member

        /// <summary>
        /// Orders by name with a culture-sensitive compare. An argument that is not a CTLO throws
        /// InvalidCastException, and a null argument throws NullReferenceException.
        /// </summary>
        public virtual int CompareTo(object obj)
        {
            return string.Compare(_sIdName, ((CTLO)obj)._sIdName);
        }

        #endregion

    };


    /// <summary>
    /// Menus are not TLOs, but absolutely needed for user interface.
    /// </summary>
    public class CTLOmenu : CTLO
    {
        public CTLOmenu(string sIdName, CAttrMenuLabel attrMenuLabel, CAttrMenuHelp attrMenuHelp,
            CAttrMenuItems attrMenuItems, CAttrMenuValidity attrMenuValidity,
            CAttrMenuStyle attrMenuStyle)
            : base(Types.eTLOKind.eTKMenu, sIdName)
        {
            // Each attribute goes into the slot given by its eAttrMenu number, e.g. attrMenuItems
            // to slot 2 and attrtype_menu_style to slot 4.
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuLabel] = attrMenuLabel;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuHelp] = attrMenuHelp;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems] = attrMenuItems;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrtype_menu_validity] = attrMenuValidity;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrtype_menu_style] = attrMenuStyle;
        }

        /// <summary>
        /// Help and validity slots (1 and 3) stay null here.
        /// </summary>
        public CTLOmenu(string sIdName, CAttrMenuLabel attrMenuLabel,
            CAttrMenuItems attrMenuItems,
            CAttrMenuStyle attrMenuStyle)
            : base(Types.eTLOKind.eTKMenu, sIdName)
        {
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuLabel] = attrMenuLabel;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems] = attrMenuItems;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrtype_menu_style] = attrMenuStyle;
        }

        /// <summary>
        /// Only the label and items slots (0 and 2) are filled; the others stay null.
        /// </summary>
        public CTLOmenu(string sIdName, CAttrMenuLabel attrMenuLabel,
            CAttrMenuItems attrMenuItems)
            : base(Types.eTLOKind.eTKMenu, sIdName)
        {
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuLabel] = attrMenuLabel;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMenu.attrMenuItems] = attrMenuItems;
        }

        /// <summary>
        /// All copying is done by the base copy constructor, which copies the shared slot array.
        /// </summary>
        public CTLOmenu(CTLOmenu src)
            : base(src)
        {
        }

        public override CTLO Copy()
        {
            return new CTLOmenu(this);
        }
    }


    /// <summary>
    /// Methods are not TLOs, but absolutely needed for user interface.
    /// </summary>
    public class CTLOmethod : CTLO
    {
        public CTLOmethod(string sName, CAttrMethodLabel attrMetLabel,
            CAttrMethodHelp attrMetHelp, CAttrMethodValidity attrMetValid,
            CAttrMethodExec attrMetExec)
            : base(Types.eTLOKind.eTKMethod, sName)
        {
            // Execution goes to slot 2 and validity to slot 3, although the parameters list
            // validity first.
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMethod.attrMethodLabel] = attrMetLabel;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMethod.attrMethodHelp] = attrMetHelp;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_validity] = attrMetValid;
            _CAttrs[(int)DeviceDriverAccess.Functions.eAttrMethod.attrtype_method_execution] = attrMetExec;
        }

        public CTLOmethod(CTLOmethod src)
            : base(src)
        {
        }

        public override CTLO Copy()
        {
            return new CTLOmethod(this);
        }
    }
}
