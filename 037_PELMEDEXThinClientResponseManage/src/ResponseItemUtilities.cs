/*
 * Builds the string keys by which response items and nodes are stored and matched. A non-empty Id
 * gives the upper-case GUID text. Otherwise the key is the decimal form of a sum of hash codes,
 * which are not guaranteed stable across processes or runtime versions.
 */
using System;
using System.Linq;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    public static class ResponseItemUtilities
    {
        public static string GuidToString(Guid guid)
        {
            return guid.ToString().ToUpperInvariant();
        }

        /// <summary>
        /// A null item gives the empty string. An item with an Id gives a key such as
        /// "6F9619FF-8B86-D011-B42D-00C04FC964FF". Two items without Ids get the same key when
        /// their Name plus Value text and their type hash the same.
        /// </summary>
        public static string ComputeItemHash(this ResponseItem item)
        {
            if (item == null)
            {
                return String.Empty;
            }

            if (item.Id != Guid.Empty)
            {
                return GuidToString(item.Id);
            }

            // String concatenation treats a null Name or Value as empty, so this string is never
            // null.
            var hashstring = item.Name + item.Value;
            var hash = string.Empty;

            try
            {
                // The int sum is unchecked by default, so it can wrap to a negative value, and
                // that value is written with a leading minus sign.
                hash = (hashstring.GetHashCode() + item.ResponseItemType.GetHashCode()).ToString();
            }
            catch (Exception exc)
            {
                TraceTopics.ResponseManagement.exception(exc, "Error calculating hash value for ResponseItem with ID: {}", item.Id);
            }

            return hash.ToUpperInvariant();
        }


        public static string ComputeNodeHash(this ResponseNode node)
        {
            if (node == null)
            {
                return String.Empty;
            }

            if (node.Id != Guid.Empty)
            {
                return GuidToString(node.Id);
            }

            var hash = string.Empty;

            try
            {
                // A null Name throws here; the exception is caught and traced, and the empty
                // string is returned as the key.
                hash = (node.Name.GetHashCode() + node.ResponseItems.Count + node.ResponseNodes.Count).ToString();
            }
            catch (Exception exc)
            {
                TraceTopics.ResponseManagement.exception(exc, "Error calculating hash value for ResponseNode with ID: {}", node.Id);
            }

            return hash.ToUpperInvariant();
        }
    }
}
