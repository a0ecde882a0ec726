/*
 * Holds the five values that identify a wrapup segment: an interaction, connect and disconnect
 * segment ids, a workgroup id and a user id. An instance can be built empty, from explicit values,
 * or from one '~'-separated string that ParseString splits by position. IsEmpty reports whether
 * any of the five has been set.
 */
using System;

using PELMEDEX.IceLib.Interactions;

namespace PELMEDEX.ThinClient.ClientHelpers
{
    public class WrapupSegment
    {
        /// <summary>
        /// Separates the positional fields in the string that ParseString reads.
        /// </summary>
        private static readonly char delimiter = '~';
        private string _connectSegmentId = String.Empty;
        private string _disconnectSegmentId = String.Empty;
        private Interaction _interaction;
        private string _userId = String.Empty;
        private string _workgroupId = String.Empty;

        public WrapupSegment()
        {
        }

        /// <summary>
        /// Null and empty input throw here; other malformed text does not, because ParseString
        /// swallows its own exceptions.
        /// </summary>
        public WrapupSegment(String wrapupSegmentInfo)
        {
            if (wrapupSegmentInfo == null)
            {
                throw new ArgumentNullException("wrapupSegmentInfo");
            }

            if (wrapupSegmentInfo.Length == 0)
            {
                throw new ArgumentException("Argument must contain data", "wrapupSegmentInfo");
            }

            ParseString(wrapupSegmentInfo);
        }

        /// <summary>
        /// Values are stored as given, including null, which IsEmpty counts as empty.
        /// </summary>
        public WrapupSegment(Interaction interaction, String connectSegmentId, String disconnectSegmentId,
                             String workgroupId, String userId)
        {
            _interaction = interaction;
            _connectSegmentId = connectSegmentId;
            _disconnectSegmentId = disconnectSegmentId;
            _workgroupId = workgroupId;
            _userId = userId;
        }

        public Interaction Interaction
        {
            get { return _interaction; }
            set { _interaction = value; }
        }

        public String ConnectSegmentId
        {
            get { return _connectSegmentId; }
            set { _connectSegmentId = value; }
        }

        public String DisconnectSegmentId
        {
            get { return _disconnectSegmentId; }
            set { _disconnectSegmentId = value; }
        }

        public String WorkgroupId
        {
            get { return _workgroupId; }
            set { _workgroupId = value; }
        }

        public String UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// True only when the interaction is null and every id is null or zero length, so a
        /// default-constructed instance is empty.
        /// </summary>
        public Boolean IsEmpty
        {
            get
            {
                // If any of our values are non-empty, we return false.
                // Otherwise, we're empty.
                return ((_interaction != null) ||
                        (_connectSegmentId != null && _connectSegmentId.Length != 0) ||
                        (_disconnectSegmentId != null && _disconnectSegmentId.Length != 0) ||
                        (_workgroupId != null && _workgroupId.Length != 0) ||
                        (_userId != null && _userId.Length != 0))
                           ? false
                           : true;
            }
        }

        /// <summary>
        /// Fields are filled in order, and missing trailing fields keep their defaults; for example
        /// "12~a~b" gives Interaction(12), connect "a" and disconnect "b", while workgroup and user
        /// stay empty.
        /// </summary>
        private void ParseString(String delimitedValues)
        {
            try
            {
                String[] values = delimitedValues.Split(delimiter);

                if (values != null)
                {
                    if (values.Length > 0)
                    {
                        // Convert.ToInt64 throws on an empty or non-numeric first field, as in
                        // "~a", and because this is the first assignment, every field keeps its
                        // default.
                        _interaction = new Interaction(Convert.ToInt64(values[0]));
                    }

                    if (values.Length > 1)
                    {
                        _connectSegmentId = values[1];
                    }

                    if (values.Length > 2)
                    {
                        _disconnectSegmentId = values[2];
                    }

                    if (values.Length > 3)
                    {
                        _workgroupId = values[3];
                    }

                    if (values.Length > 4)
                    {
                        _userId = values[4];
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
