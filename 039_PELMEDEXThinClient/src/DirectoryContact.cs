/*
 * Holds one directory contact as a string key plus a sparse map from single-bit field ids to
 * string values. The constructors fill that map from parallel arrays or from another contact, or
 * leave it empty. The typed properties read through FieldValue and write through SetFieldValue,
 * each with its own fixed id. FieldIds reports which ids are present by probing powers of two. The
 * ACCESS bitmask, together with OWNER, drives the CanChange and CanDelete checks.
 */
using System;
using System.Collections;
using System.Collections.Specialized;

namespace PELMEDEX.ThinClient
{
    public class DirectoryContact
    {
        /// <summary>
        /// Identifier of the contact; the parameterless constructor leaves it null, while the other
        /// constructors require a non-null value.
        /// </summary>
        public string Key;

        /// <summary>
        /// Maps each field id, boxed as a long, to its string value; an id missing from the map
        /// reads back as null. Keys must be longs, since a boxed int never equals a boxed long.
        /// </summary>
        private HybridDictionary m_Fields = new HybridDictionary();

        public DirectoryContact()
        {
        }

        public DirectoryContact(string p_Key, long[] p_FieldIds, string[] p_Values)
        {
            if (p_Key == null)
            {
                throw new ArgumentNullException("p_Key");
            }

            if (p_FieldIds == null)
            {
                throw new ArgumentNullException("p_FieldIds");
            }

            if (p_Values == null)
            {
                throw new ArgumentNullException("p_Values");
            }

            if (p_Values.Length != p_FieldIds.Length)
            {
                throw new ArgumentOutOfRangeException("p_Values", "p_Values not the same length as p_FieldIds");
            }

            Key = p_Key;
            // Ids are stored as given, without the BitHelper.OnlyMSBSet step that SetFieldValue
            // applies. A repeated id keeps its last value, and null entries in p_Values are not
            // rejected here.
            for (uint i = 0; i < p_FieldIds.Length; i++)
            {
                m_Fields[p_FieldIds[i]] = p_Values[i];
            }
        }

        public DirectoryContact(DirectoryContact contact)
        {
            if (contact == null)
            {
                throw new ArgumentNullException("contact");
            }

            Key = contact.Key;
            // Entries go into this contact's own map, so later sets on either contact do not show
            // in the other; Add cannot meet a duplicate because the source keys are already
            // distinct.
            foreach (DictionaryEntry field in contact.m_Fields)
            {
                m_Fields.Add(field.Key, field.Value);
            }
        }

        public DirectoryContact(string p_Key)
        {
            if (p_Key == null)
            {
                throw new ArgumentNullException("p_Key");
            }

            Key = p_Key;
        }

        /// <summary>
        /// Probes the 41 ids 1, 2, 4 up to 2^40 in ascending order and writes each one present, so
        /// fields 1 and 64 give [1, 64]. The array is sized from the map's count, so a stored id
        /// that is not one of these powers of two still takes a slot that stays 0.
        /// </summary>
        public long[] FieldIds()
        {
            long[] rc = new long[m_Fields.Keys.Count];
            int j = 0;
            for (long i = 1L; i <= 1099511627776L; i <<= 1)
            {
                if (HasFieldValue(i))
                {
                    rc[j++] = i;
                }
            }
            return rc;
        }

        public bool HasFieldValue(long p_FieldId)
        {
            return m_Fields.Contains(p_FieldId);
        }

        /// <summary>
        /// Returns null for an unset id, since the HybridDictionary indexer yields null for a
        /// missing key; every property getter below inherits this.
        /// </summary>
        public string FieldValue(long p_FieldId)
        {
            return (string)m_Fields[p_FieldId];
        }

        /// <summary>
        /// Null is rejected, so assigning null to any property throws. The id passes through
        /// BitHelper.OnlyMSBSet before it becomes the key, and returning this lets calls be
        /// chained.
        /// </summary>
        public DirectoryContact SetFieldValue(long p_FieldId, string p_Value)
        {
            if (p_Value == null)
            {
                throw new ArgumentNullException("p_Value");
            }

            long key = BitHelper.OnlyMSBSet(p_FieldId);
            m_Fields[key] = p_Value;
            return this;
        }

        #region read-only fields

        /// <summary>
        /// Has no setter, so it is filled only through a constructor or SetFieldValue with id 2^35;
        /// IsOwner reads it.
        /// </summary>
        public string OWNER => FieldValue(34359738368L);

        #endregion

        #region properties

        /// <summary>
        /// Each property uses one fixed single-bit id, all distinct and within the 2^40 range that
        /// FieldIds probes.
        /// </summary>
        public string FIRSTNAME { get => FieldValue(1L); set => SetFieldValue(1L, value); }

        public string LASTNAME { get => FieldValue(2L); set => SetFieldValue(2L, value); }

        public string EXT { get => FieldValue(4L); set => SetFieldValue(4L, value); }

        public string USERID { get => FieldValue(8L); set => SetFieldValue(8L, value); }

        public string DEPT { get => FieldValue(16L); set => SetFieldValue(16L, value); }

        public string COMPANY { get => FieldValue(32L); set => SetFieldValue(32L, value); }

        public string TITLE { get => FieldValue(64L); set => SetFieldValue(64L, value); }

        public string BUS_ADDRESS { get => FieldValue(128L); set => SetFieldValue(128L, value); }

        public string BUS_CITY { get => FieldValue(256L); set => SetFieldValue(256L, value); }

        public string BUS_STATE { get => FieldValue(512L); set => SetFieldValue(512L, value); }

        public string BUS_ZIP { get => FieldValue(1024L); set => SetFieldValue(1024L, value); }

        public string BUS_COUNTRY { get => FieldValue(2048L); set => SetFieldValue(2048L, value); }

        public string BUS_EMAIL { get => FieldValue(4096L); set => SetFieldValue(4096L, value); }

        public string ASSISTANT { get => FieldValue(8192L); set => SetFieldValue(8192L, value); }

        public string HOME_COUNTRY { get => FieldValue(16384L); set => SetFieldValue(16384L, value); }

        public string HOME_EMAIL { get => FieldValue(32768L); set => SetFieldValue(32768L, value); }

        public string BUS_PHONE { get => FieldValue(65536L); set => SetFieldValue(65536L, value); }

        public string BUS_PHONE2 { get => FieldValue(131072L); set => SetFieldValue(131072L, value); }

        public string HOME_PHONE2 { get => FieldValue(262144L); set => SetFieldValue(262144L, value); }

        public string MOBILE { get => FieldValue(524288L); set => SetFieldValue(524288L, value); }

        public string FAX { get => FieldValue(1048576L); set => SetFieldValue(1048576L, value); }

        public string PAGER { get => FieldValue(2097152L); set => SetFieldValue(2097152L, value); }

        public string ASSISTANT_PHONE { get => FieldValue(4194304L); set => SetFieldValue(4194304L, value); }

        public string URL { get => FieldValue(8388608L); set => SetFieldValue(8388608L, value); }

        public string PRIMARY_NO { get => FieldValue(16777216L); set => SetFieldValue(16777216L, value); }

        public string NOTES { get => FieldValue(33554432L); set => SetFieldValue(33554432L, value); }

        public string DISPLAY_NAME { get => FieldValue(67108864L); set => SetFieldValue(67108864L, value); }

        public string HOME_ADDRESS { get => FieldValue(134217728L); set => SetFieldValue(134217728L, value); }

        public string HOME_CITY { get => FieldValue(268435456L); set => SetFieldValue(268435456L, value); }

        public string HOME_STATE { get => FieldValue(536870912L); set => SetFieldValue(536870912L, value); }

        public string HOME_ZIP { get => FieldValue(1073741824L); set => SetFieldValue(1073741824L, value); }

        public string HOME_PHONE { get => FieldValue(2147483648L); set => SetFieldValue(2147483648L, value); }

        public string VOICEMAIL_LOC { get => FieldValue(4294967296L); set => SetFieldValue(4294967296L, value); }

        public string ALIAS { get => FieldValue(68719476736L); set => SetFieldValue(68719476736L, value); }

        /// <summary>
        /// Stored as a decimal string under id 2^34. The getter returns 0 when the field is missing
        /// or when Int32.Parse throws on text that is not a valid int, such as "abc" or a value
        /// above int.MaxValue.
        /// </summary>
        public int ACCESS
        {
            get
            {
                string value = FieldValue(17179869184L);
                int rc = 0;
                if (value != null)
                {
                    try
                    {
                        rc = Int32.Parse(value);
                    }
                    catch
                    {
                        rc = 0;
                    }
                }

                return rc;
            }

            set => SetFieldValue(17179869184L, value.ToString());
        }

        #endregion

        /// <summary>
        /// True only when every bit of iField is set in ACCESS: with ACCESS 12, iField 4 and 8 both
        /// pass; with ACCESS 5, only 4 does; iField 0 always passes.
        /// </summary>
        public bool IsAccessFieldSet(int iField)
        {
            return ((ACCESS & iField) == iField);
        }

        /// <summary>
        /// The owner may always change the contact; anyone else needs bit 4 of ACCESS.
        /// </summary>
        public bool CanChange(string User)
        {
            if (IsOwner(User))
            {
                return true;
            }

            return IsAccessFieldSet(4);
        }

        /// <summary>
        /// The owner may always delete the contact; anyone else needs bit 8 of ACCESS.
        /// </summary>
        public bool CanDelete(string User)
        {
            if (IsOwner(User))
            {
                return true;
            }

            return IsAccessFieldSet(8);
        }

        /// <summary>
        /// Compares OWNER to User ignoring case; an unset or empty owner never matches, and a null
        /// User never matches a non-empty owner.
        /// </summary>
        public bool IsOwner(string User)
        {
            if (OWNER != null && OWNER.Length > 0 && string.Compare(OWNER, User, true) == 0)
            {
                return true;
            }

            return false;
        }
    }
}
