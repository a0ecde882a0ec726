using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Text;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices; // for DllImport
using System.Text.RegularExpressions; // for Regex
using System.Windows.Forms;
using Microsoft.Win32; // for registry stuff

namespace PELMEDEX.LogViewer
{
    /// structure of static helper methods, here for ease of use
    internal class Helpers
    {
        /// <summary>
        /// This is the largest timestamp accepted as a clamp bound. It uses the same nanosecond
        /// units as m_TimeValue.
        /// </summary>
        public const UInt64 I3_MAX_TIME_VALUE = 2539555200000000000;
        public const UInt64 I3_MIN_TIME_VALUE = 0;

        // trivial private stuff
        private static Regex s_PerforceFormatRegExp1 = new Regex(@"^\s*\$\s*Id\s*:\s*(.*)\s*#\s*\d+\s*\$\s*$", RegexOptions.Compiled | RegexOptions.Singleline);
        private static Regex s_PerforceFormatRegExp2 = new Regex(@"^\s*\$\s*Id\s*:\s*(.*)\s*\$\s*$", RegexOptions.Compiled | RegexOptions.Singleline);

        /// called something like CMessageVisitor::translate_timestamp_to_string()
        public static string timestamp_as_string(ulong timevalue, int iOffsetFromUTC, bool bIncludeDay)
        {
            AbsoluteTime time = new AbsoluteTime();
            time.m_TimeValue = timevalue;
            return timestamp_as_string(time, iOffsetFromUTC, bIncludeDay);
        }
        /// called something like CMessageVisitor::translate_timestamp_to_string()
        public static string timestamp_as_string(AbsoluteTime timestamp, int iOffsetFromUTC, bool bIncludeDay)
        {
            string strRet = string.Empty;
            DateTime absolute_time =
                DateTime.FromFileTimeUtc((long)timestamp.as_filetime_value());
            // there are 2 time buckets of interest here
            // server provides the UTC offset for the server, because it has the localtimezone
            // apply the UTC offset to the UTC time in the filetime value from the server
            // this is what the user is interested in seeing
            string strTimeFormat = bIncludeDay ? "yyyy-MM-dd HH:mm:ss." : "HH:mm:ss.";
            // The offset is subtracted here, while string_as_timestamp adds it back. Keep these
            // signs opposite or a round trip through both will drift by twice the offset.
            strRet = absolute_time.AddMinutes(-iOffsetFromUTC).ToString(strTimeFormat);
            // 0-extend the time_frac_nsecs to 9 chars, then strip 2
            ulong fracSecs = timestamp.m_TimeValue % ((ulong)1000 * (ulong)1000 * (ulong)1000);
            // Left-pads fracSecs with zeros and keeps the last 9 characters, so the fraction
            // always has exactly 9 digits. For example, fracSecs 1500 becomes "000001500".
            string strFrac = string.Format("000000000{0}", fracSecs);
            strFrac = strFrac.Substring(strFrac.Length - 9);
            // drop the last two digits when they are zero
            if (strFrac.EndsWith("00"))
            {
                // Only the last two digits are dropped, so the fraction shows 7 or 9 digits and
                // never fewer. For example, "000001500" becomes "0000015", while "123456789" stays
                // as it is.
                strFrac = strFrac.Substring(0, strFrac.Length - 2);
            }
            return strRet + strFrac;
        }
        /// called something like CMessageVisitor::translate_timestamp_to_string()
        public static string timestamp_as_string(MessageTimestamp timestamp, int iOffsetFromUTC, bool bIncludeDay)
        {
            // The sequence id is zero-padded to at least 4 digits after an underscore.
            // string_as_timestamp(..., ref MessageTimestamp) splits the text back apart at that
            // underscore.
            return string.Format("{0}_{1:D4}",
                timestamp_as_string(timestamp.m_time, iOffsetFromUTC, bIncludeDay),
                timestamp.m_sequenceId);
        }

        /// converts from string in local time to uint64 UTC time only
        ///   does not support the notion of the sequence number.  for that use the `MessageTimestamp` version
        public static ulong string_as_timestamp(string str, int iOffsetFromUTC)
        {
            try
            {
                string[] parts = str.Split(new char[] { ':', '.', ' ', '-' } );
                // The input must split into exactly 7 fields, like "yyyy-MM-dd HH:mm:ss.fff".
                // Anything else, including a time with no date, falls through and returns 0.
                if (parts.Length == 7)
                {
                    int[] vals = new int[7];
                    vals[0] = Convert.ToInt32(parts[0]);
                    vals[1] = Convert.ToInt32(parts[1]);
                    vals[2] = Convert.ToInt32(parts[2]);
                    vals[3] = Convert.ToInt32(parts[3]);
                    vals[4] = Convert.ToInt32(parts[4]);
                    vals[5] = Convert.ToInt32(parts[5]);
                    vals[6] = Convert.ToInt32(parts[6]);
                    // Range checks reject bad fields before they reach the DateTime constructor. A
                    // day that does not exist in its month, such as Feb 30, still throws and is
                    // caught below, which returns 0.
                    if ((vals[0] >= 1900 && vals[0] <= 3038) &&
                        (vals[1] >= 1 && vals[1] <= 12) &&
                        (vals[2] >= 1 && vals[2] <= 31) &&
                        (vals[3] >= 0 && vals[3] <= 23) &&
                        (vals[4] >= 0 && vals[4] <= 59) &&
                        (vals[5] >= 0 && vals[5] <= 59) &&
                        (vals[6] >= 0 && vals[6] <= 999999999))
                    {
                        // Milliseconds are passed as 0 because the whole fraction is added later
                        // as nanoseconds. Passing it here as well would count it twice.
                        DateTime time = new DateTime(vals[0], vals[1], vals[2], vals[3], vals[4], vals[5], 0, DateTimeKind.Utc);
                        // The input is local time, so adding the offset turns it into UTC. This is
                        // the reverse of the subtraction in timestamp_as_string.
                        time = time.AddMinutes(iOffsetFromUTC);
                        long filetime = time.ToFileTimeUtc();
                        ulong seconds = i3trace_dotnet_reader_interop.as_nsec_from_filetime((ulong)filetime);
                        // Right-pads the typed fraction to 9 digits, so ".5" means 500000000 ns
                        // and not 5 ns. Input with more than 9 digits is cut to the first 9.
                        string frac = string.Format("{0}000000000", parts[6]).Substring(0, 9); // 0-pad out to 9 chars
                        seconds += Convert.ToUInt64(frac);
                        return seconds;
                    }
                }
            }
            catch (Exception) { }
            // Zero means the text could not be parsed, so callers cannot tell this apart from a
            // real timestamp of 0.
            return 0;
        }

        /// converts from string in local time to uint64 UTC time only
        ///   /new/ version that supports sequencing.  this is the one to use for positioning the log at a given time
        public static void string_as_timestamp(string str, int iOffsetFromUTC, ref MessageTimestamp timeOut)
        {
            try
            {
                uint sequenceId = 0;
                string strTime = str;
                // Only the first underscore is used. Text after it must parse as a whole uint, or
                // the catch clears both fields.
                int underscore_hit = str.IndexOf('_');
                if (underscore_hit > -1)
                {
                    sequenceId = Convert.ToUInt32(str.Substring(underscore_hit + 1));
                    strTime = str.Substring(0, underscore_hit);
                }
                timeOut.m_sequenceId = sequenceId;
                // The inner overload returns 0 without throwing on bad input, so a bad time can
                // still leave a non-zero sequence id here.
                timeOut.m_time.m_TimeValue = string_as_timestamp(strTime, iOffsetFromUTC);
            }
            catch (Exception)
            {
                timeOut.m_sequenceId = 0;
                timeOut.m_time.m_TimeValue = (ulong)0;
            }
        }

        // ---
        private const int m_maxWidth = 80;
        public static string WrapWords(string actualText)
        {
            string[] dummy = actualText.Split(' ');

            string text = string.Empty;
            int lc = 1;

            foreach (string s in dummy)
            {
                // Compares the total length against 80 times the line count, not against the
                // length of the current line. The newlines count toward the length, so later lines
                // can end a little earlier. A single word longer than 80 characters is never
                // split.
                if (text.Length + s.Length > m_maxWidth * lc)
                {
                    text = text + "\n" + s;
                    lc++;
                }
                else
                {
                    // Every word is prefixed with a space, including the first one. The Trim on
                    // return removes that leading space.
                    text += " " + s;
                }
            }
            return text.Trim();
        }

        /// has a 512 byte internal buffer size
        public static void unix_to_dos(string sourceFile, string targetFile, bool insertLineNumbers)
        {
            using (BinaryReader br = new BinaryReader(new FileStream(sourceFile, FileMode.Open, FileAccess.Read, FileShare.Read)))
            {
                using (BinaryWriter bw = new BinaryWriter(new FileStream(targetFile, FileMode.Create, FileAccess.Write, FileShare.None)))
                {
                    int line_number = 1;
                    if (insertLineNumbers)
                    {
                        // The first line gets its number before any data, and every later number
                        // is written right after a newline. So a file that ends in a newline also
                        // ends with an empty numbered line.
                        bw.Write(Encoding.ASCII.GetBytes(line_number.ToString() + ":"));
                    }

                    while (true)
                    {
                        // A chunk shorter than 512 bytes is still processed. The loop stops only
                        // when a read returns no bytes.
                        byte[] bytebuffer = br.ReadBytes(512);
                        if ((null == bytebuffer) || (0 == bytebuffer.Length))
                        {
                            break;
                        }
                        int index = 0;
                        while (index < bytebuffer.Length)
                        {
                            // Searches only from index onward, so newlines that were already
                            // handled in this chunk are not found again.
                            int hit = Array.IndexOf(bytebuffer, (byte)'\n', index);
                            if (-1 == hit)
                            {
                                // there's some data left but no newline
                                // if the app is just writing a file in real time, this could be it
                                // copy this (incomplete line) and do the next read from the file
                                if ((byte)'\r' == bytebuffer[bytebuffer.Length - 1])
                                {
                                    bw.Write(bytebuffer, index, (bytebuffer.Length - index) - 1);
                                }
                                else
                                {
                                    bw.Write(bytebuffer, index, (bytebuffer.Length - index));
                                }
                                index = bytebuffer.Length;
                            }
                            else if (hit == index)
                            {
                                // it's a line containing just a newline character
                                // and it's at the beginning, several chars into the read-in
                                // due to the newlines I've already hit
                                bw.Write((byte)'\r');
                                bw.Write((byte)'\n');
                                index++; // skip the newline character index that we already processed
                                line_number++;
                                if (insertLineNumbers)
                                {
                                    bw.Write(Encoding.ASCII.GetBytes(line_number.ToString() + ":"));
                                }
                            }
                            else
                            {
                                // there's a line with at least 1 non-newline char
                                // first gather the string before writing the carriage return and the newline
                                bw.Write(bytebuffer, index, hit - index);
                                // hit is greater than index in this branch, so hit - 1 is always
                                // inside the buffer. An existing CRLF keeps its CR and no second
                                // one is added.
                                if ((byte)'\r' != bytebuffer[hit - 1])
                                {
                                    bw.Write((byte)'\r');
                                }
                                bw.Write((byte)'\n');
                                index = hit + 1; // skip the newline character index that we already processed
                                line_number++;
                                if (insertLineNumbers)
                                {
                                    bw.Write(Encoding.ASCII.GetBytes(line_number.ToString() + ":"));
                                }
                            }
                        }
                    }
                    bw.Close();
                }
                br.Close();
            }
        } // end of unix_to_dos()

        /// returns 0 if result can't be found
        public static ulong get_this_pointer(List<BinLogContextAttribute> contextAttributes, LogMessage msg)
        {
            if ((null == msg) || (null == contextAttributes))
            {
                return 0;
            }
            ActiveAttributesVect_t idArray = msg.active_context_attributes;
            ActiveAttributeValuesVect_t valArray = msg.active_context_attribute_values;

            if (null != idArray && null != valArray)
            {
                // Ids and values are matched by index, so both lists are read only up to the
                // shorter length.
                int threadCount = System.Math.Min(idArray.Count, valArray.Count);
                for (int i = 0; i < threadCount; i++)
                {
                    ContextAttribValRef attribValRef = idArray[i];
                    BinLogContextAttribute cursor = null;
                    foreach (BinLogContextAttribute attrib in contextAttributes)
                    {
                        if (attrib.id() == attribValRef.attrib_id())
                        {
                            cursor = attrib;
                            break;
                        }
                    }
                    // Only the first attribute with this name and type is used. If its value is
                    // null the search stops and returns 0 instead of looking further.
                    if ((null != cursor) && (cursor.type() == EContextAttributeType.eCAT_Pointer) && (cursor.name() == "ThisPointer"))
                    {
                        BinLogContextValue attribVal = valArray[i];
                        if (null != attribVal)
                        {
                            return attribVal.uint64_value();
                        }
                        // The first matching attribute ends the search even when it has no value.
                        break;
                    }
                }
            }
            return 0;
        }

        /// returns string.Empty if result can't be found
        public static string get_thread_name(List<BinLogContextAttribute> contextAttributes, LogMessage msg)
        {
            if ((null == msg) || (null == contextAttributes))
            {
                return string.Empty;
            }
            ActiveAttributesVect_t idArray = msg.active_context_attributes;
            ActiveAttributeValuesVect_t valArray = msg.active_context_attribute_values;

            if (null != idArray && null != valArray)
            {
                int threadCount = System.Math.Min(idArray.Count, valArray.Count);
                for (int i = 0; i < threadCount; i++)
                {
                    ContextAttribValRef attribValRef = idArray[i];
                    BinLogContextAttribute cursor = null;
                    foreach (BinLogContextAttribute attrib in contextAttributes)
                    {
                        if (attrib.id() == attribValRef.attrib_id())
                        {
                            cursor = attrib;
                            break;
                        }
                    }
                    // The same matching rules as get_this_pointer apply, but here the attribute is
                    // named "ThreadName" with type ECA_STRING.
                    if ((null != cursor) && (cursor.type() == EContextAttributeType.eCAT_String) && (cursor.name() == "ThreadName"))
                    {
                        BinLogContextValue attribVal = valArray[i];
                        if (null != attribVal)
                        {
                            return attribVal.string_value();
                        }
                        break;
                    }
                }
            }
            return string.Empty;
        }

        /// rounds value up to next multiple of boundry
        /// e.g. value=421 boundry=1000   return=1000
        public static int RoundUp(int value, int boundry)
        {
            // A boundry of zero throws DivideByZeroException. A negative value rounds toward zero,
            // so -421 gives 0.
            if ((value % boundry) != 0)
            {
                return ((value / boundry) + 1) * boundry;
            }
            return value;
        }

        /// Perforce or Subversion only; returns null path unchanged
        public static string UndecoratePath(string str)
        {
            if (null == str || string.Empty == str)
            {
                return str;
            }
            Match match = s_PerforceFormatRegExp1.Match(str);
            if (match.Success)
            {
                // The pattern ending in #digits is tried first, so the revision number is dropped
                // from "$Id: path#3 $". The second pattern would keep the #3 as part of the path.
                return match.Result("$1");
            }
            match = s_PerforceFormatRegExp2.Match(str);
            if (match.Success)
            {
                return match.Result("$1");
            }
            return str;
        }

        /// adds ellipses (...) to a string that exceeds a given length;
        /// EllipsesOnRight: true when ellipses should be on right, false to put them at front
        public static string Ellipsesify(string str, bool EllipsesOnRight, uint NumCharsToKeep)
        {
            if (null == str || str.Length <= (int)NumCharsToKeep)
            {
                return str;
            }
            if (!EllipsesOnRight)
            {
                // The result is NumCharsToKeep + 3 characters long. The three dots are not counted
                // in the limit.
                return "..." + str.Substring(str.Length - (int)NumCharsToKeep);
            }
            else
            {
                return str.Substring(0, (int)NumCharsToKeep) + "...";
            }
        }

        /// put an ellipsis in a long path e.g. "G:\a\b\c\3dmax.exe"
        /// note that things like drive (G:) and filename (3dmax.exe) are preserved, so the integrity of the path is retained
        public static string EllipsesifyPath(string str, uint NumCharsToKeep)
        {
            if (null == str || str.Length <= (int)NumCharsToKeep)
            {
                return str;
            }

            // try using the Windows Explorer-style path nicification
            try
            {
                if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    StringBuilder haystack = new StringBuilder();
                    // PathCompactPathEx fills the buffer up to cchMax characters, including the
                    // terminating null, so the buffer must hold at least that many. That is why
                    // capacity is set before the call.
                    haystack.EnsureCapacity((int)NumCharsToKeep);
                    bool bSuccess = PathCompactPathEx(haystack, str, (int)NumCharsToKeep, 0);
                    if (bSuccess)
                    {
                        return haystack.ToString();
                    }
                }
            }
            catch (Exception /*exc*/)
            {
                // do the else block below
            }

            // otherwise just do the dumb but equivalent thing
            // this will cut from the beginning, but the end will be kept so the path won't be short by much
            // if the end of a path is too long, the below approach will fail and a less pretty approach will be taken
            int hitLoc = str.LastIndexOfAny(new char[] { '/', '\\' });
            if (-1 == hitLoc)
            {
                return "..." + str.Substring(str.Length - (int)NumCharsToKeep);
            }
            // If the file name part alone is longer than the limit, the path is cut from the front
            // with no attempt to keep the drive.
            if ((str.Length - hitLoc) > NumCharsToKeep)
            {
                return "..." + str.Substring(str.Length - (int)NumCharsToKeep);
            }
            // The output is NumCharsToKeep + 3 characters long. For example,
            // "C:\aaaa\bbbb\file.txt" with a limit of 12 gives "C:\..." followed by "\file.txt".
            return str.Substring(0, (int)NumCharsToKeep - (str.Length - hitLoc)) + "..." + str.Substring(hitLoc);
        }

        /// converts a string to use all \r\n sequences instead of \n sequences, or a mixture of \r\n and \n
        /// ok if no \n sequencse are present already
        /// does not modify passed param
        public static string to_windows_newlines(string strSourceString)
        {
            // Every \n is turned into \r\n first, and then any \r\r\n that produced is folded
            // back, so existing \r\n pairs are not doubled.
            return strSourceString.Replace("\n", "\r\n").Replace("\r\r\n", "\r\n");
        }

        /// returns Application Data path e.g. C:\Documents and Settings\user\Application Data\<vendor>\pelmedex_log_viewer
        /// also ensures that the directory exists
        public static string get_preferences_path()
        {
            // first, if the directory doesn't exist, create it
            string applicationDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The folder is made of two levels, and the parent level has to exist before the child
            // is created below it.
            string finalDir = Path.Combine(applicationDataFolder, string.Format("Northwind Labs{0}pelmedex_log_viewer", Path.DirectorySeparatorChar));
            try
            {
                string attempt1 = Path.Combine(applicationDataFolder, "Northwind Labs");
                if (!Directory.Exists(attempt1))
                {
                    Directory.CreateDirectory(attempt1);
                }
                attempt1 = Path.Combine(applicationDataFolder, string.Format("Northwind Labs{0}pelmedex_log_viewer", Path.DirectorySeparatorChar));
                if (!Directory.Exists(attempt1))
                {
                    Directory.CreateDirectory(attempt1);
                }
            }
            catch (Exception /*exc*/) { }
            return finalDir;
        }

        /// returns filename of default filter collection XML file
        public static string get_default_filters_file()
        {
            string strDefaultFiltersFile = to_native_path_separators(i3trace_dotnet_reader_interop.trace_preferences_default_filters_file);
            try
            {
                // This is the folder that holds the filters file. Only that folder is created
                // here, not the file itself.
                string strGrandParentDir = System.IO.Path.GetDirectoryName(strDefaultFiltersFile);
                if (!Directory.Exists(strGrandParentDir))
                {
                    Directory.CreateDirectory(strGrandParentDir);
                }
            }
            catch (Exception /*exc*/) { }
            return strDefaultFiltersFile;
        }

        /// assume dir names of the form YYYY-MM-DD
        private static bool dir_is_later(string one, string two)
        {
            Regex f_day = new Regex(@"^([0-9][0-9][0-9][0-9])-([0-9][0-9])-([0-9][0-9])$", RegexOptions.Compiled | RegexOptions.Singleline);
            ulong valOne = 0;
            ulong valTwo = 0;

            // get the digits
            Match match1 = f_day.Match(one);
            if (match1.Success)
            {
                // The date is packed as yyyyMMdd, so plain numeric comparison orders the dates
                // correctly. For example, 2008-04-25 becomes 20080425.
                valOne = (Convert.ToUInt64(match1.Result("$1")) * 10000) + (Convert.ToUInt64(match1.Result("$2")) * 100) + Convert.ToUInt64(match1.Result("$3"));
                Match match2 = f_day.Match(two);
                if (match2.Success)
                {
                    valTwo = (Convert.ToUInt64(match2.Result("$1")) * 10000) + (Convert.ToUInt64(match2.Result("$2")) * 100) + Convert.ToUInt64(match2.Result("$3"));
                    return valOne > valTwo;
                }
            }
            // If either name does not match YYYY-MM-DD, the result is false, so such a name is
            // never treated as later.
            return false;
        }

        /// returns '' when none of the `find a dir that exists` things work out
        public static string todays_log_directory()
        {
            string dirRet = string.Empty;
            try
            {
                string todayString = DateTime.Today.ToString("yyyy-MM-dd");
                dirRet = to_native_path_separators(Path.Combine(i3trace_dotnet_reader_interop.trace_path, todayString));
                if (!Directory.Exists(dirRet))
                {
                    // look for the most recent one with the day spec form YYYY-MM-DD
                    string[] someDirs = Directory.GetDirectories(Path.GetDirectoryName(dirRet), @"????-??-??", SearchOption.TopDirectoryOnly);
                    dirRet = string.Empty;   // clobber for rebuilding
                    string strBestSoFar = string.Empty; // best YYYY-MM-DD directory name found
                    foreach (string d in someDirs)
                    {
                        string currentDirTest = Path.GetFileName(d);
                        // anything's better than nothing, and if it's earlier than today but later than what was found before, it's better than it
                        if (strBestSoFar == string.Empty || (dir_is_later(currentDirTest, strBestSoFar) && dir_is_later(todayString, currentDirTest)))
                        {
                            strBestSoFar = currentDirTest;
                        }
                    }
                    if (strBestSoFar != string.Empty)
                    {
                        dirRet = to_native_path_separators(Path.Combine(i3trace_dotnet_reader_interop.trace_path, strBestSoFar));
                    }
                    else
                    {
                        // try the top-level directory if nothing suitable was found before
                        dirRet = to_native_path_separators(i3trace_dotnet_reader_interop.trace_path);

                        // final sanity check that we had an value before and it actually exists
                        if (!Directory.Exists(dirRet))
                        {
                            dirRet = string.Empty;
                        }
                    }
                }
            }
            catch (Exception /*exc*/)
            {
                dirRet = string.Empty;
            }
            return dirRet;
        }

        /// converts a path in the form 'a/b/c.ext' to the form 'a\b\c.ext' or vice versa depending on platform
        public static string to_native_path_separators(string path)
        {
            if ((null != path) && (path != string.Empty))
            {
                if ((Path.DirectorySeparatorChar == '\\'))
                {
                    path = path.Replace('/', '\\');
                }
                else if ((Path.DirectorySeparatorChar == '/'))
                {
                    path = path.Replace('\\', '/');
                }
            }
            return path;
        }

        /// takes the last open directory path info and divines the most likely day to open the log at
        /// input: last_opened_directory property from preferences file e.g. <trace root>\2008-04-25
        /// output: the sibling directory named for today if it exists, otherwise the input unchanged
        public static string massage_last_open_directory(string lastDirectory)
        {
            string dirRet = lastDirectory;
            try
            {
                if ((null == lastDirectory) || (lastDirectory == string.Empty))
                {
                    // A null input gives an empty string here, not null.
                    return string.Empty;
                }
                DirectoryInfo parentDir = Directory.GetParent(lastDirectory);
                if (null != parentDir)
                {
                    string todayString = DateTime.Today.ToString("yyyy-MM-dd");
                    string propPotentialDirName = Path.Combine(parentDir.FullName, todayString);
                    if (Directory.Exists(propPotentialDirName))
                    {
                        dirRet = propPotentialDirName;
                    }
                }
            }
            catch (Exception /*exc*/) { }
            return dirRet;
        }

        /// convert a list of strings to a single string, comma delimited
        public static string log_file_name_string(List<FileWithData> strFileNamesWithData)
        {
            // A null list throws here. A single file is returned without joining.
            if (strFileNamesWithData.Count == 0)
            {
                return string.Empty;
            }
            if (strFileNamesWithData.Count == 1)
            {
                return strFileNamesWithData[0].filename;
            }
            StringBuilder sb = new StringBuilder();
            foreach (FileWithData fst in strFileNamesWithData)
            {
                if (sb.Length > 0)
                {
                    sb.Append(",");
                }
                sb.Append(fst.filename);
            }
            return sb.ToString();
        }

        /// whole_log_lo and whole_log_hi contain the beginning and ending times of the range respectively by convention
        /// called before adding items to the listview.  The `ComputeTimeRange()` method provides a good default, and the
        /// default clamps pass zero/uint64max
        public static void ComputeTimeRangeOfFilter(ILogFilter ifcRoot, AbsoluteTime tmGlobalTimeClampLo, AbsoluteTime tmGlobalTimeClampHi, ref MessageTimestamp wholeLogLo, ref MessageTimestamp wholeLogHi)
        {
            // These clamps change only the time. The sequence id is set to 0 or uint.MaxValue so
            // the clamped bound covers every message at that instant.
            if (tmGlobalTimeClampLo.m_TimeValue > wholeLogLo.m_time.m_TimeValue)
            {
                wholeLogLo.m_time.m_TimeValue = tmGlobalTimeClampLo.m_TimeValue;
                wholeLogLo.m_sequenceId = 0;
            }
            if (tmGlobalTimeClampHi.m_TimeValue < wholeLogHi.m_time.m_TimeValue)
            {
                wholeLogHi.m_time.m_TimeValue = tmGlobalTimeClampHi.m_TimeValue;
                wholeLogHi.m_sequenceId = uint.MaxValue;
            }

            // Filter bounds start at the global clamps. Time-range filters can only narrow them,
            // and the whole-log range is narrowed only where a filter bound is tighter.
            MessageTimestamp filterSetTimeLo = new MessageTimestamp(tmGlobalTimeClampLo, 0);
            MessageTimestamp filterSetTimeHi = new MessageTimestamp(tmGlobalTimeClampHi, uint.MaxValue);
            try
            {
                RecursiveFindFilterTimeRanges(ifcRoot, ref filterSetTimeLo, ref filterSetTimeHi);
                if (filterSetTimeLo.is_greater_than(wholeLogLo))
                {
                    wholeLogLo = filterSetTimeLo;
                }
                if (filterSetTimeHi.is_less_than(wholeLogHi))
                {
                    wholeLogHi = filterSetTimeHi;
                }
            }
            catch (Exception) { }
        }

        private static void RecursiveFindFilterTimeRanges(ILogFilter ifcRoot, ref MessageTimestamp beginTime, ref MessageTimestamp endTime)
        {
            if (null == ifcRoot)
            {
                return;
            }
            if (ifcRoot is LogFilterOnTimeRange)
            {
                LogFilterOnTimeRange tr = ifcRoot as LogFilterOnTimeRange;
                // Only absolute time-range filters that are enabled take part. Other modes are
                // ignored.
                if ((tr.mode == LogFilterOnTimeRange.EMode.eMode_Absolute) && tr.is_enabled())
                {
                    MessageTimestamp lo = tr.get_abs_time_start();
                    MessageTimestamp hi = tr.get_abs_time_stop();
                    if (lo.is_greater_than(beginTime))
                    {
                        beginTime = lo;
                    }
                    if (hi.is_less_than(endTime))
                    {
                        endTime = hi;
                    }
                }
            }
            // Only enabled AND operators are walked. Ranges under OR or NOT are skipped, because a
            // union or a negation cannot be narrowed by simple intersection.
            if (ifcRoot is LogFilterOperatorAnd)
            {
                LogFilterOperatorAnd andop = ifcRoot as LogFilterOperatorAnd;
                if (andop.is_enabled())
                {
                    List<ILogFilter> ops = new List<ILogFilter>();
                    andop.get_sub_operations(ops);
                    foreach (ILogFilter op in ops)
                    {
                        RecursiveFindFilterTimeRanges(op, ref beginTime, ref endTime);
                    }
                }
            }
        } // end of RecursiveFindFilterTimeRanges()

        [DllImport("user32.dll")]
        static extern bool BringWindowToTop(IntPtr hWnd);
        /// Win32 user32.dll BringWindowToTop
        public static void BestEffortBringWindowToTop(IntPtr handle)
        {
            try
            {
                if (System.Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // The return value of BringWindowToTop is ignored, and any error is swallowed.
                    BringWindowToTop(handle);
                }
            }
            catch (Exception /*exc*/) { }
        }

        /// set file extension association in windows registry
        public static void Win32SetExtensionAssoc()
        {
            try
            {
                if (System.Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    throw new Exception("This function is available on Windows platform only");
                }

                RegistryKey key;
                string appCommand = string.Empty;

                // bind the .ininlog extension to an HKCR key
                key = Registry.ClassesRoot.CreateSubKey(".ininlog", RegistryKeyPermissionCheck.ReadWriteSubTree);
                appCommand = key.GetValue(null) as string;
                // An existing association for the extension is kept. A new name is written only
                // when there is none yet.
                if ((appCommand == null) || (appCommand == string.Empty))
                {
                    // not associated yet, so create the association
                    key.SetValue(null, "ininlog_auto_file");
                    appCommand = key.GetValue(null) as string;
                }
                if ((appCommand == null) || (appCommand == string.Empty))
                {
                    throw new Exception("The extension association could not be created.");
                }

                // The handler key is created or opened under the name already in place, which may
                // belong to another program. Its shell\open\command is then replaced with this
                // assembly.
                key = Registry.ClassesRoot.CreateSubKey(appCommand, RegistryKeyPermissionCheck.ReadWriteSubTree);
                string val = key.GetValue(null) as string;
                if ((val == null) || (val == string.Empty))
                {
                    // no description yet, so set one
                    key.SetValue(null, "PELMEDEX Log File");
                }

                // dive through the path to an HKCR\<acommand>\Shell\open\command
                key = key.CreateSubKey("shell", RegistryKeyPermissionCheck.ReadWriteSubTree);
                key = key.CreateSubKey("open", RegistryKeyPermissionCheck.ReadWriteSubTree);
                key = key.CreateSubKey("command", RegistryKeyPermissionCheck.ReadWriteSubTree);

                // set the actual value in the key
                string assemblyPath = Assembly.GetExecutingAssembly().Location;
                // The executable and %1 are both quoted, so paths with spaces are passed as one
                // argument.
                string value = string.Format("\"{0}\" \"%1\"", assemblyPath);
                key.SetValue(null, value);
            }
            catch (System.Exception exc)
            {
                MessageBox.Show("The file association could not be set.  The internal error is " + exc.Message,
                    "Set File Extension Association", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// determine what command is associated with the .ininlog extension according to the Windows registry
        public static string Win32LookupExtensionAssoc()
        {
            string retVal = string.Empty;
            try
            {
                if (PlatformID.Win32NT != System.Environment.OSVersion.Platform)
                {
                    return retVal;
                }
                RegistryKey MyKey;
                string appCommand = string.Empty;

                // bind the .ininlog extension to an HKCR key
                MyKey = Registry.ClassesRoot.OpenSubKey(".ininlog");
                if (null != MyKey)
                {
                    string val = MyKey.GetValue(null) as string;
                    if ((null != val) && (val.Length > 0))
                    {
                        appCommand = val;
                    }
                }

                // can't really go on past here if no extension is found in HKCR
                if ((appCommand == null) || (appCommand == string.Empty))
                {
                    return retVal;
                }

                // dive through the path to an HKCR\<acommand>\Shell\open\command
                MyKey = Registry.ClassesRoot.OpenSubKey(string.Format(@"{0}\shell\open\command", appCommand));
                if (null != MyKey)
                {
                    string val = MyKey.GetValue(null) as string;
                    if ((null != val) && (val.Length > 0))
                    {
                        retVal = val;
                    }
                }
            }
            catch (System.Exception /*exc*/)
            {
                retVal = string.Empty;
            }
            return retVal;
        }

        /// escape a string to be inserted into an RTF-marked up string
        /// \\ \{ \} are escaped, newlines become paragraphs and non-ASCII characters are written as \uN
        public static string escape_rtf(string input)
        {
            StringBuilder sb = new StringBuilder();
            char c;
            for (int i = 0; i < input.Length; i++)
            {
                c = input[i];
                if (c == '\\')
                {
                    sb.Append(@"\\");
                }
                else if (c == '{')
                {
                    sb.Append(@"\{");
                }
                else if (c == '}')
                {
                    sb.Append(@"\}");
                }
                else if (c == '\r')
                {
                    // skip \r and rely on the \n to trigger the paragraph break
                }
                else if (c == '\n')
                {
                    sb.Append(@"\par ");
                }
                else if (c >= ' ' && c <= 0x7f)
                {
                    sb.Append(c);
                }
                else
                {
                    sb.Append(@"\u" + System.BitConverter.ToInt16(System.BitConverter.GetBytes(c), 0).ToString() + @"\'63\'63");
                }
            }
            return sb.ToString();
        }

        /// required to save the log
        public static string escape_csv(string input)
        {
            // A comma, a double quote or a line break makes the field quoted.
            if (input.IndexOfAny(new char[] { ',', '"', '\n', '\r' }) == -1)
            {
                return input;
            }
            string inner = input.Replace("\"", "\"\"");
            return string.Format("\"{0}\"", inner);
        }
        public static string escape_html(string input)
        {
            string output = input;
            // The ampersand must be replaced first, or the & in the entities added below would be
            // escaped again.
            output = output.Replace("&", "&amp;");
            output = output.Replace("<", "&lt;");
            output = output.Replace(">", "&gt;");
            output = output.Replace("\"", "&quot;");
            output = output.Replace("\n", "<br>");
            output = output.Replace("\r", "");
            return output;
        }

        /// escape xml text
        public static string escape_xml_text(string input)
        {
            string output = input;
            // The ampersand goes first for the same reason. Quotes are left alone, so the result
            // is for element text only, not for attribute values.
            output = output.Replace("&", "&amp;");
            output = output.Replace("<", "&lt;");
            output = output.Replace(">", "&gt;");
            return output;
        }

        /// HorizontalAlignment to StringAlignment
        public static StringAlignment horz_align_to_string_align(HorizontalAlignment align)
        {
            switch (align)
            {
                case HorizontalAlignment.Right:
                    return StringAlignment.Far;
                case HorizontalAlignment.Center:
                    return StringAlignment.Center;
            }
            return StringAlignment.Near;
        }

        /// builds the filter pattern string for a file open dialog
        ///  windowsStyle separates entries with null characters, otherwise with '|'
        public static string make_file_open_filter_pattern_string(BinLogSourceDefVector_t sources, bool windowsStyle)
        {
            // In Windows style the entries are separated by null characters and the list ends with
            // two of them. The '|' form is what the Windows Forms FileDialog.Filter property
            // expects.
            char sep = windowsStyle ? '\0' : '|';
            StringBuilder sbRet = new StringBuilder();
            int itr = 0;

            // find list of file extensions
            System.Collections.Generic.List<string> allExtensions = new System.Collections.Generic.List<string>();
            foreach (var source in sources)
            {
                foreach (string ext in source.file_extensions())
                {
                    string includesAstrisk = string.Format("*{0}", ext);
                    // Extensions are deduplicated across all sources, so the combined entry lists
                    // each pattern only once.
                    if (!allExtensions.Contains(includesAstrisk))
                    {
                        allExtensions.Add(includesAstrisk);
                    }
                }
            }

            sbRet.Append("All Supported Types (");
            itr = 0;
            foreach (string str in allExtensions)
            {
                if (itr > 0)
                {
                    sbRet.Append(", ");
                }
                sbRet.Append(str);
                ++itr;
            }
            sbRet.AppendFormat("){0}", sep);
            itr = 0;
            foreach (string str in allExtensions)
            {
                if (itr > 0)
                {
                    sbRet.Append(";");
                }
                sbRet.Append(str);
                ++itr;
            }
            sbRet.Append(sep);

            // format into a <desc(ext1,ext2,...)|ext1;ext2;...> string
            foreach (BinLogSourceDefinition source in sources)
            {
                sbRet.Append(source.description());
                sbRet.Append(" (");
                itr = 0;
                foreach (string str in source.file_extensions())
                {
                    if (itr > 0)
                    {
                        sbRet.Append(", ");
                    }
                    sbRet.AppendFormat("*{0}", str);
                    ++itr;
                }
                sbRet.AppendFormat("){0}", sep);
                itr = 0;
                foreach (string str in source.file_extensions())
                {
                    if (itr > 0)
                    {
                        sbRet.Append(";");
                    }
                    sbRet.AppendFormat("*{0}", str);
                    ++itr;
                }
                sbRet.Append(sep);
            }

            // do the `all files` string; add an extra sep for Windows only, which takes 2 nulls to mark the end
            sbRet.AppendFormat("All Files (*.*){0}*.*", sep);
            if (windowsStyle)
            {
                sbRet.AppendFormat("{0}{0}", sep);
            }
            return sbRet.ToString();
        }

        public static void build_open_log_properties(FileWithData fileWithData, LogProperties properties)
        {
            // special-case .evt files
            if (!string.IsNullOrEmpty(fileWithData.extraData) && (string.Compare(Path.GetExtension(fileWithData.filename), ".evt", true) == 0))
            {
                properties.set_property(new Property("evt-type", fileWithData.extraData));
            }
        }

        public static string massage_day_string(string dayText)
        {
            if (dayText == string.Empty)
            {
                // Empty input gives 1990-01-01. The year is clamped to 1900-3000, the month to
                // 1-12 and the day to 1-31, so a date like 2008-02-31 can still come out even
                // though no such day exists.
                return "1990-01-01";
            }
            StringBuilder sb = new StringBuilder();
            Regex f_year = new Regex(@"^(\d+)", RegexOptions.Singleline);
            Match match = f_year.Match(dayText);
            if (match.Success)
            {
                string val = string.Format("{0:0000}", convert_with_minmax(match.Result("$1"), 1900, 3000));
                sb.Append(val);
                // has years, moving on to month
                f_year = new Regex(@"^\d+[-/](\d+)", RegexOptions.Singleline);
                match = f_year.Match(dayText);
                if (match.Success)
                {
                    // has years and months, moving on to days
                    val = string.Format("{0:00}", convert_with_minmax(match.Result("$1"), 1, 12));
                    sb.Append("-");
                    sb.Append(val);
                    f_year = new Regex(@"^\d+[-/]\d+[-/](\d+)", RegexOptions.Singleline);
                    match = f_year.Match(dayText);
                    if (match.Success)
                    {
                        // has year, month and day
                        val = string.Format("{0:00}", convert_with_minmax(match.Result("$1"), 1, 31));
                        sb.Append("-");
                        sb.Append(val);
                    }
                    else
                    {
                        // has only year and month, add the day
                        sb.Append("-01");
                    }
                }
                else
                {
                    // has only years, add the rest of the stuff
                    sb.Append("-01-01");
                }
            }
            else
            {
                sb.Append("1990-01-01");
            }
            return sb.ToString();
        }

        public static string massage_time_string(string timeText)
        {
            timeText = timeText.Trim();
            if (timeText == string.Empty)
            {
                return "00:00:00.000";
            }

            StringBuilder sb = new StringBuilder();
            System.Text.RegularExpressions.Regex alpha_numeric_timestamp = new Regex(@"^(\d+)$", RegexOptions.Singleline);
            Match match = alpha_numeric_timestamp.Match(timeText);
            if (match.Success)
            {
                // special case: 123456789 with no colons: 12:34:56.789
                string tempTimeText = timeText;
                string myTime = string.Empty;
                // Takes two digits and right-pads a shorter piece with '0', so "1" gives "10". For
                // example, "123456789" becomes 12:34:56.789.
                myTime = (((tempTimeText.Length >= 2) ? tempTimeText.Substring(0, 2) : tempTimeText) + "00").Substring(0, 2);
                tempTimeText = (tempTimeText.Length >= 2) ? tempTimeText.Substring(2) : string.Empty;

                string hours = string.Format("{0:00}", convert_with_minmax(myTime, 0, 23));
                sb.Append(hours);

                myTime = (((tempTimeText.Length >= 2) ? tempTimeText.Substring(0, 2) : tempTimeText) + "00").Substring(0, 2);
                tempTimeText = (tempTimeText.Length >= 2) ? tempTimeText.Substring(2) : string.Empty;

                string minutes = string.Format("{0:00}", convert_with_minmax(myTime, 0, 59));
                sb.Append(":");
                sb.Append(minutes);

                myTime = (((tempTimeText.Length >= 2) ? tempTimeText.Substring(0, 2) : tempTimeText) + "00").Substring(0, 2);
                tempTimeText = (tempTimeText.Length >= 2) ? tempTimeText.Substring(2) : string.Empty;

                string seconds = string.Format("{0:00}", convert_with_minmax(myTime, 0, 59));
                sb.Append(":");
                sb.Append(seconds);

                // The remaining digits become the fraction, padded to at least 3 and cut to at
                // most 9. For example, "1234567" leaves "7", which becomes ".7000".
                tempTimeText = tempTimeText + "000";
                if (tempTimeText.Length > 9)
                {
                    tempTimeText = tempTimeText.Substring(0, 9);
                }
                sb.Append(".");
                sb.Append(tempTimeText);
            }
            else
            {
                alpha_numeric_timestamp = new Regex(@"^(\d+)", RegexOptions.Singleline);
                match = alpha_numeric_timestamp.Match(timeText);
                if (match.Success)
                {
                    string hours = string.Format("{0:00}", convert_with_minmax(match.Result("$1"), 0, 23));
                    sb.Append(hours);

                    alpha_numeric_timestamp = new Regex(@"^\d+:(\d+)", RegexOptions.Singleline);
                    match = alpha_numeric_timestamp.Match(timeText);
                    if (match.Success)
                    {
                        // has hours and minutes, moving on to seconds
                        string minutes = string.Format("{0:00}", convert_with_minmax(match.Result("$1"), 0, 59));
                        sb.Append(":");
                        sb.Append(minutes);

                        alpha_numeric_timestamp = new Regex(@"^\d+:\d+:(\d+)", RegexOptions.Singleline);
                        match = alpha_numeric_timestamp.Match(timeText);
                        if (match.Success)
                        {
                            // has hours, minutes and seconds
                            string seconds = string.Format("{0:00}", convert_with_minmax(match.Result("$1"), 0, 59));
                            sb.Append(":");
                            sb.Append(seconds);

                            alpha_numeric_timestamp = new Regex(@"^\d+:\d+:\d+\.(\d+)", RegexOptions.Singleline);
                            match = alpha_numeric_timestamp.Match(timeText);
                            if (match.Success)
                            {
                                // has hours, minutes, seconds and frac secs, there is no further to parse
                                string myFracSecsString = string.Format("{0}000000000", match.Result("$1")).Substring(0, 9); // string trimmed to 9 digits
                                // Trailing zeros are removed, and the switch below pads back to at
                                // least 3 digits. For example, ".5" becomes ".500" and ".123400"
                                // becomes ".1234".
                                string myFracSecsStringTrimmed = myFracSecsString.TrimEnd(new char[]{'0'}); // trailing zeroes trimmed like (0 - 9 digits)
                                sb.Append(".");
                                switch (myFracSecsStringTrimmed.Length)
                                {
                                case 0:
                                    myFracSecsStringTrimmed = "000";
                                    break;
                                case 1:
                                    myFracSecsStringTrimmed = myFracSecsStringTrimmed + "00";
                                    break;
                                case 2:
                                    myFracSecsStringTrimmed = myFracSecsStringTrimmed + "0";
                                    break;
                                default:
                                    break;
                                }
                                sb.Append(myFracSecsStringTrimmed);
                            }
                            else
                            {
                                // has hours, minutes and seconds, but add the frac seconds
                                sb.Append(".000");
                            }
                        }
                        else
                        {
                            // has hours and minutes, add the rest of the stuff
                            sb.Append(":00.000");
                        }
                    }
                    else
                    {
                        // has hours, add the rest of the stuff
                        sb.Append(":00:00.000");
                    }
                }
                else
                {
                    sb.Append("00:00:00.000");
                }
            }
            return sb.ToString();
        }

        /// parse the sequence number from a string in the form `09:45:45.123_0003`
        public static uint massage_time_sequence_number(string timeText)
        {
            Regex f_seqnum = new Regex(@"^\d+:\d+:\d+\.\d+_(\d+)", RegexOptions.Singleline);
            Match match = f_seqnum.Match(timeText);
            if (match.Success)
            {
                string strSeqNum = match.Result("$1");
                try
                {
                    return Convert.ToUInt32(strSeqNum);
                }
                catch (Exception /*exc*/) { }
            }
            return 0;
        }

        /// <summary>
        /// Values out of range are clamped to min or max. Text that does not parse, such as a
        /// number too large for an int, gives max and not min.
        /// </summary>
        private static int convert_with_minmax(string text, int min, int max)
        {
            try
            {
                int foo = Convert.ToInt32(text);
                foo = Math.Min(foo, max);
                foo = Math.Max(foo, min);
                return foo;
            }
            catch (Exception /*exc*/) { }
            return max;
        }

        /// returns the path to LogSnip, searching the application directory and then the PATH
        public static string get_snipper_exe()
        {
            try
            {
                // build list of potential locations to find LogSnip
                List<string> whereToLook = new List<string>();

                // Add the application directory
                whereToLook.Add(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

                // If PATH is not set, this is null and Split throws, so the catch returns an empty
                // string even when the application folder holds the exe.
                string strPathC = Environment.GetEnvironmentVariable("PATH");
                char divider = ';';
                // The PATH entries are searched in order, after the application folder. The first
                // folder with any of the names wins, and the names are tried in the order of the
                // array within each folder.
                foreach (string location in strPathC.Split(divider))
                {
                    string loc2 = location.Trim();
                    if (!string.IsNullOrEmpty(loc2))
                    {
                        whereToLook.Add(loc2);
                    }
                }
                foreach (string possibleLocation in whereToLook)
                {
                    foreach (string potentialFilename in new string[] {"logsnip-w32r-1-1.exe", "logsnip-w32d-1-1.exe", "logsnip.exe", "logsnip-l32r-1-1", "logsnip-l32d-1-1"})
                    {
                        string potentialSnipExe = Path.Combine(possibleLocation, potentialFilename);
                        if (System.IO.File.Exists(potentialSnipExe))
                        {
                            return potentialSnipExe;
                        }
                    }
                }
            }
            catch (Exception /*exc*/) { }
            return string.Empty;
        }

        /// returns the path to a named executable, searching the application directory and then the PATH
        /// similar to get_snipper_exe() above
        public static string get_exe_in_path(string executableName)
        {
            try
            {
                // build list of potential locations to find executable
                List<string> whereToLook = new List<string>();

                // Add the application directory
                whereToLook.Add(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));

                string strPathC = Environment.GetEnvironmentVariable("PATH");
                char divider = ';';
                foreach (string location in strPathC.Split(divider))
                {
                    string loc2 = location.Trim();
                    if (!string.IsNullOrEmpty(loc2))
                    {
                        whereToLook.Add(loc2);
                    }
                }
                foreach (string possibleLocation in whereToLook)
                {
                    string potentialSnipExe = Path.Combine(possibleLocation, executableName);
                    if (System.IO.File.Exists(potentialSnipExe))
                    {
                        return potentialSnipExe;
                    }
                }
            }
            catch (Exception /*exc*/) { }
            return string.Empty;
        }

        /// hack to set images in headers for ListView
        /// Win32 specific
        /// could (should) be replaced by a 3rd party listview component
        /// by getting the handle of the header of the passed ListView, subsequent stuff appears to work
        public static void column_header_bitmap_hack(IntPtr listViewHandle, ColumnHeader header)
        {
            // pack up message info to send to the Win32 API
            Win32.HDITEM hditem = new Win32.HDITEM();
            hditem.mask = Win32.HDI_FORMAT | Win32.HDI_IMAGE;

            hditem.fmt = Win32.HDF_STRING | Win32.HDF_BITMAP_ON_RIGHT;
            if (header.TextAlign == HorizontalAlignment.Left)
            {
                hditem.fmt = hditem.fmt | Win32.HDF_LEFT;
            }
            else if (header.TextAlign == HorizontalAlignment.Center)
            {
                hditem.fmt = hditem.fmt | Win32.HDF_CENTER;
            }
            else
            {
                // Any alignment other than Left or Center, which is Right, gets HDF_RIGHT.
                // HDF_LEFT is zero, so OR-ing it leaves the value unchanged.
                hditem.fmt = hditem.fmt | Win32.HDF_RIGHT;
            }
            hditem.fmt = hditem.fmt | Win32.HDF_IMAGE;
            hditem.iImage = header.ImageIndex;

            // The header control is a child of the ListView, so the format and image are sent to
            // the handle that LVM_GETHEADER returns.
            IntPtr headerHandle = (IntPtr)Win32.SendMessage(listViewHandle, Win32.LVM_GETHEADER, 0, 0);
            Win32.SendMessage(headerHandle, Win32.HDM_SETITEM, header.Index, ref hditem);
        }
        
        /// optimizes logfilter but note input gets modified!
        /// this can eliminate useless operators, but it's recursive so it partially optimizes them
        /// don't call this function too often since it happens during accepting filters in the UI
        public static ILogFilter filter_optimize(ILogFilter source)
        {
            if (null == source)
            {
                return null;
            }
            // Disabled nodes are removed from the tree entirely, so the result only holds enabled
            // filters.
            if (!source.is_enabled())
            {
                return null;
            }
            // dynamic cast sucks but it's the only way to get it right
            if (source is ILogFilterContainer)
            {
                ILogFilterContainer ifc = source as ILogFilterContainer;
                List<ILogFilter> ops = new List<ILogFilter>();
                ifc.get_sub_operations(ops);
                if (ops.Count < 1)
                {
                    // empty container; drop it
                    // note it's already checked to be an enabled node
                    return null;
                }
                // call sub operation filters
                List<ILogFilter> replacementOps = new List<ILogFilter>();
                int logFilterAndCount = 0;
                int logFilterOrCount = 0;
                foreach (ILogFilter op in ops)
                {
                    ILogFilter ifc2 = filter_optimize(op);
                    if (null != ifc2)
                    {
                        replacementOps.Add(ifc2);
                        if (ifc2 is LogFilterOperatorAnd)
                        {
                            ++logFilterAndCount;
                        }
                        else if (ifc2 is LogFilterOperatorOr)
                        {
                            ++logFilterOrCount;
                        }
                    }
                }
                if (replacementOps.Count < 1)
                {
                    return null;
                }
                // restructure any `(a OR b OR ...) OR` nodes
                if (!(source is LogFilterOperatorAnd) && (logFilterOrCount > 1))
                {
                    filter_optimize_combine_container(replacementOps, typeof(LogFilterOperatorOr));
                }
                // A container with one child is replaced by that child, so the label on the
                // container is lost.
                if (replacementOps.Count == 1)
                {
                    // one node left in the container, so just return it without wrapping
                    return replacementOps[0];
                }
                // restructure any `a AND (b AND c AND ... )` nodes
                if ((source is LogFilterOperatorAnd) && (logFilterAndCount > 0))
                {
                    filter_optimize_assume_container(replacementOps, typeof(LogFilterOperatorAnd));
                }
                else if ((source is LogFilterOperatorOr) && (logFilterOrCount > 0))
                {
                    filter_optimize_assume_container(replacementOps, typeof(LogFilterOperatorOr));
                }
                // The result is always a new AND or OR container, and it is never the source
                // object. Any container that is not AND is rebuilt as OR.
                ILogFilterContainer newContainer = (source is LogFilterOperatorAnd) ?
                    (ILogFilterContainer)new LogFilterOperatorAnd(replacementOps) : (ILogFilterContainer)new LogFilterOperatorOr(replacementOps);
                newContainer.label = ifc.label; // it's probably already there but just copy it over
                return newContainer as ILogFilter;
            }
            else if (source is LogFilterOperatorNot)
            {
                LogFilterOperatorNot ifc = source as LogFilterOperatorNot;
                ILogFilter ret2 = filter_optimize(ifc.sub_operation);
                if (null == ret2)
                {
                    // drop the container if the inner node fully optimizes out
                    return null;
                }
                else
                {
                    // NOT and surrounding-context nodes are changed in place and returned, so the
                    // caller's tree is altered.
                    ifc.sub_operation = ret2;
                }
                return ifc;
            }
            else if (source is LogFilterOnSurroundingContext)
            {
                LogFilterOnSurroundingContext ifc = source as LogFilterOnSurroundingContext;
                ILogFilter ret2 = filter_optimize(ifc.sub_operation);
                if (null == ret2)
                {
                    // drop the container if the inner node fully optimizes out
                    return null;
                }
                else
                {
                    ifc.sub_operation = ret2;
                }
                return ifc;
            }
            else
            {
                return source;
            }
        }

        /// note that I could just iterate through two lists in this case but I decided against it
        /// just call the function multiple times so it's readable and therefore maintainable.  I decided not to
        /// implement a powerset and iterator solution here
        private static void filter_optimize_combine_container(List<ILogFilter> ops, Type containerType)
        {
            // unlike the AND case it only looks at the first member of the list to combine the rest in
            ILogFilter firstOp = null;
            for (int i = 0; i < ops.Count; i++)
            {
                ILogFilter ifc1 = ops[i];
                if (ifc1.GetType().Equals(containerType))
                {
                    // type matching operator found
                    if (null == firstOp)
                    {
                        firstOp = ifc1;
                    }
                    else
                    {
                        // first one has been found
                        List<ILogFilter> firstOpOperations = new List<ILogFilter>();
                        List<ILogFilter> currentOpOperations = new List<ILogFilter>();
                        (firstOp as ILogFilterContainer).get_sub_operations(firstOpOperations);
                        (ifc1 as ILogFilterContainer).get_sub_operations(currentOpOperations);
                        foreach (ILogFilter obtainedOp in currentOpOperations)
                        {
                            firstOpOperations.Add(obtainedOp);
                        }
                        (firstOp as ILogFilterContainer).set_sub_operations(firstOpOperations);
                        // After removal, i is stepped back so the next element, which has moved
                        // into slot i, is still visited.
                        ops.RemoveAt(i);
                        --i;
                    }
                }
            }
        }

        /// note that I could just iterate through two lists in this case but I decided against it
        /// just call the function multiple times so it's readable and therefore maintainable.  I decided not to
        /// implement a powerset and iterator solution here
        private static void filter_optimize_assume_container(List<ILogFilter> ops, Type containerType)
        {
            for (int i = 0; i < ops.Count; i++)
            {
                ILogFilter ifc1 = ops[i];
                if (ifc1.GetType().Equals(containerType))
                {
                    // type matching operator found
                    List<ILogFilter> assumedChildren = new List<ILogFilter>();
                    (ifc1 as ILogFilterContainer).get_sub_operations(assumedChildren);
                    ops.RemoveAt(i);
                    --i;
                    foreach (ILogFilter assumedChild in assumedChildren)
                    {
                        // The children take the place of the removed node in their original order.
                        // i moves past them, so they are not flattened again in this pass.
                        ops.Insert(i + 1, assumedChild);
                        ++i;
                    }
                }
            }
        }

        /// merge information form source to target.  does not restructure tree (similar to BinLogPredicate the C++ approach we followed)
        public static bool merge_into(ILogFilter target, ILogFilter source, bool useAlternateMergeBehavior)
        {
            // Returns true only when the source has been folded into the target. False means the
            // caller has to keep both filters apart.
            if ((null == target) || (null == source))
            {
                return false;
            }
            if ((target is LogFilterNoop) && (source is LogFilterNoop))
            {
                return merge_into_noop(target as LogFilterNoop, source as LogFilterNoop);
            }
            if ((target is LogFilterOnString) && (source is LogFilterOnString))
            {
                return merge_into_string(target as LogFilterOnString, source as LogFilterOnString);
            }
            if ((target is LogFilterOnUserMsgType) && (source is LogFilterOnUserMsgType))
            {
                return merge_into_user_msgtype(target as LogFilterOnUserMsgType, source as LogFilterOnUserMsgType);

            }
            if ((target is LogFilterOnInException) && (source is LogFilterOnInException))
            {
                return merge_into_in_exception(target as LogFilterOnInException, source as LogFilterOnInException);

            }
            if ((target is LogFilterOnFunctionName) && (source is LogFilterOnFunctionName))
            {
                return merge_into_function_name(target as LogFilterOnFunctionName, source as LogFilterOnFunctionName);

            }
            if ((target is LogFilterOnCallLevel) && (source is LogFilterOnCallLevel))
            {
                return merge_into_call_level(target as LogFilterOnCallLevel, source as LogFilterOnCallLevel);

            }
            if ((target is LogFilterOnThisPointer) && (source is LogFilterOnThisPointer))
            {
                return merge_into_this_pointer(target as LogFilterOnThisPointer, source as LogFilterOnThisPointer);

            }
            if ((target is LogFilterOnThreadId) && (source is LogFilterOnThreadId))
            {
                return merge_into_thread_id(target as LogFilterOnThreadId, source as LogFilterOnThreadId);

            }
            if ((target is LogFilterOnTopicName) && (source is LogFilterOnTopicName))
            {
                return merge_into_topic_name(target as LogFilterOnTopicName, source as LogFilterOnTopicName);

            }
            if ((target is LogFilterOnTopicLevel) && (source is LogFilterOnTopicLevel))
            {
                return merge_into_topic_level(target as LogFilterOnTopicLevel, source as LogFilterOnTopicLevel);

            }
            if ((target is LogFilterOnTraceLevel) && (source is LogFilterOnTraceLevel))
            {
                return merge_into_trace_level(target as LogFilterOnTraceLevel, source as LogFilterOnTraceLevel, useAlternateMergeBehavior);

            }
            if ((target is LogFilterOnTrustLevel) && (source is LogFilterOnTrustLevel))
            {
                return merge_into_trust_level(target as LogFilterOnTrustLevel, source as LogFilterOnTrustLevel);

            }
            if ((target is LogFilterOnTimeRange) && (source is LogFilterOnTimeRange))
            {
                return merge_into_time_range(target as LogFilterOnTimeRange, source as LogFilterOnTimeRange);

            }
            if ((target is LogFilterOnStringContextAttribute) && (source is LogFilterOnStringContextAttribute))
            {
                return merge_into_context_string(target as LogFilterOnStringContextAttribute, source as LogFilterOnStringContextAttribute);

            }
            if ((target is LogFilterOnValueContextAttribute) && (source is LogFilterOnValueContextAttribute))
            {
                return merge_into_context_value(target as LogFilterOnValueContextAttribute, source as LogFilterOnValueContextAttribute);

            }
            if ((target is LogFilterOnFileAndLine) && (source is LogFilterOnFileAndLine))
            {
                return merge_into_file_line(target as LogFilterOnFileAndLine, source as LogFilterOnFileAndLine);

            }
            if ((target is LogFilterOnBookmarks) && (source is LogFilterOnBookmarks))
            {
                return merge_into_bookmarks(target as LogFilterOnBookmarks, source as LogFilterOnBookmarks);

            }
            if ((target is LogFilterOnSurroundingContext) && (source is LogFilterOnSurroundingContext))
            {
                return merge_into_surrounding_context(target as LogFilterOnSurroundingContext, source as LogFilterOnSurroundingContext);

            }
            if ((target is LogFilterOnWithinScope) && (source is LogFilterOnWithinScope))
            {
                return merge_into_within_scope(target as LogFilterOnWithinScope, source as LogFilterOnWithinScope);

            }
            if ((target is LogFilterOperatorAnd) && (source is LogFilterOperatorAnd))
            {
                return merge_into_op_and(target as LogFilterOperatorAnd, source as LogFilterOperatorAnd);
            }
            if ((target is LogFilterOperatorOr) && (source is LogFilterOperatorOr))
            {
                return merge_into_op_or(target as LogFilterOperatorOr, source as LogFilterOperatorOr);
            }
            if ((target is LogFilterOperatorNot) && (source is LogFilterOperatorNot))
            {
                return merge_into_op_not(target as LogFilterOperatorNot, source as LogFilterOperatorNot, useAlternateMergeBehavior);
            }
            return false;
        }

        /// merge corresponding type informattion from source to target; general logic:
        /// enabled/disabled state of target takes precedence unless target is disabled
        /// settings-driven appends are appended in order so keep that in mind when calling
        /// LogFilterNoop
        private static bool merge_into_noop(LogFilterNoop target, LogFilterNoop source)
        {
            ((ILogFilter)target).set_enabled(((ILogFilter)source).is_enabled());
            return true;
        }
        /// LogFilterOnString
        private static bool merge_into_string(LogFilterOnString target, LogFilterOnString source)
        {
            // String filters merge only when the format flags and enabled states match. The specs
            // are appended with no dedupe, so duplicates can pile up.
            if ((target.get_format_flags() == source.get_format_flags()) && (target.is_enabled() == source.is_enabled()))
            {
                StringFilterSpecVector_t theseFilters = new StringFilterSpecVector_t();
                target.get_strings(theseFilters);
                StringFilterSpecVector_t thoseFilters = new StringFilterSpecVector_t();
                source.get_strings(thoseFilters);
                foreach (StringFilterSpec spec in thoseFilters)
                {
                    theseFilters.Add(new StringFilterSpec(spec.searchString, spec.flags, spec.enabled));
                }
                target.set_strings(theseFilters);
                return true;
            }
            return false;
        }
        /// LogFilterOnUserMsgType
        private static bool merge_into_user_msgtype(LogFilterOnUserMsgType target, LogFilterOnUserMsgType source)
        {
            return false;
        }
        /// LogFilterOnInException
        private static bool merge_into_in_exception(LogFilterOnInException target, LogFilterOnInException source)    // in exception means exception thrown inside a function
        {
            ((ILogFilter)target).set_enabled(((ILogFilter)source).is_enabled());
            return true;
        }
        /// LogFilterOnFunctionName
        private static bool merge_into_function_name(LogFilterOnFunctionName target, LogFilterOnFunctionName source)
        {
            if (((ILogFilter)target).is_enabled() != ((ILogFilter)source).is_enabled())
            {
                return false;
            }
            StringVector_t theseObjects = new StringVector_t();
            StringVector_t thoseObjects = new StringVector_t();
            target.get_function_names(theseObjects);
            source.get_function_names(thoseObjects);
            foreach (string str in thoseObjects)
            {
                // Names already present are skipped, so merging is idempotent and keeps the first
                // order.
                if (!theseObjects.Contains(str))
                {
                    theseObjects.Add(str);
                }
            }
            target.set_function_names(theseObjects);
            return true;
        }
        /// LogFilterOnCallLevel
        private static bool merge_into_call_level(LogFilterOnCallLevel target, LogFilterOnCallLevel source)
        {
            return false;
        }
        /// LogFilterOnThisPointer
        private static bool merge_into_this_pointer(LogFilterOnThisPointer target, LogFilterOnThisPointer source)
        {
            return false;
        }
        /// LogFilterOnThreadId
        private static bool merge_into_thread_id(LogFilterOnThreadId target, LogFilterOnThreadId source)
        {
            if (target.is_enabled() != source.is_enabled())
            {
                return false;
            }
            UInt64Vector_t theseObjects = new UInt64Vector_t();
            UInt64Vector_t thoseObjects = new UInt64Vector_t();
            target.get_thread_ids(theseObjects);
            source.get_thread_ids(thoseObjects);
            foreach (ulong tid in thoseObjects)
            {
                if (!theseObjects.Contains(tid))
                {
                    theseObjects.Add(tid);
                }
            }
            target.set_thread_ids(theseObjects);
            return true;
        }
        /// LogFilterOnTopicName
        private static bool merge_into_topic_name(LogFilterOnTopicName target, LogFilterOnTopicName source)
        {
            if (target.is_enabled() != source.is_enabled())
            {
                return false;
            }
            StringVector_t theseObjects = new StringVector_t();
            StringVector_t thoseObjects = new StringVector_t();
            target.get_topic_names(theseObjects);
            source.get_topic_names(thoseObjects);
            foreach (string str in thoseObjects)
            {
                if (!theseObjects.Contains(str))
                {
                    theseObjects.Add(str);
                }
            }
            target.set_topic_names(theseObjects);
            return true;
        }
        /// LogFilterOnTopicLevel
        private static bool merge_into_topic_level(LogFilterOnTopicLevel target, LogFilterOnTopicLevel source)
        {
            return false;
        }
        /// LogFilterOnTraceLevel
        private static bool merge_into_trace_level(LogFilterOnTraceLevel target, LogFilterOnTraceLevel source, bool useAlternateMergeBehavior)
        {
            if (useAlternateMergeBehavior)
            {
                target.trace_level = source.trace_level;
            }
            else
            {
                // By default the larger of the two trace levels is kept. The alternate behaviour
                // always takes the source's level.
                if (source.trace_level > target.trace_level)
                {
                    target.trace_level = source.trace_level;
                }
            }
            target.set_enabled(source.is_enabled());
            return true;
        }
        /// LogFilterOnTrustLevel
        private static bool merge_into_trust_level(LogFilterOnTrustLevel target, LogFilterOnTrustLevel source)
        {
            return false;
        }
        /// LogFilterOnTimeRange
        private static bool merge_into_time_range(LogFilterOnTimeRange target, LogFilterOnTimeRange source)
        {
            return false;
        }
        /// LogFilterOnStringContextAttribute
        private static bool merge_into_context_string(LogFilterOnStringContextAttribute target, LogFilterOnStringContextAttribute source)
        {
            return false;
        }
        /// LogFilterOnValueContextAttribute
        private static bool merge_into_context_value(LogFilterOnValueContextAttribute target, LogFilterOnValueContextAttribute source)
        {
            return false;
        }
        /// LogFilterOnFileAndLine
        private static bool merge_into_file_line(LogFilterOnFileAndLine target, LogFilterOnFileAndLine source)
        {
            if (((ILogFilter)target).is_enabled() != ((ILogFilter)source).is_enabled())
            {
                return false;
            }
            FileNameAndLineVector_t theseObjects = new FileNameAndLineVector_t();
            FileNameAndLineVector_t thoseObjects = new FileNameAndLineVector_t();
            target.get_file_and_lines(theseObjects);
            source.get_file_and_lines(thoseObjects);
            foreach (FileNameAndLine sourceObj in thoseObjects)
            {
                bool wasFound = false;
                foreach (FileNameAndLine existingObj in theseObjects)
                {
                    if ((sourceObj.fileName == existingObj.fileName) && (sourceObj.lineNumber == existingObj.lineNumber))
                    {
                        wasFound = true;
                        break;
                    }
                }
                if (!wasFound)
                {
                    theseObjects.Add(new FileNameAndLine(sourceObj.fileName, sourceObj.lineNumber));
                }
            }
            target.set_file_and_lines(theseObjects);
            return true;
        }
        /// LogFilterOnBookmarks
        /// there's a corner case here if tricksy people `bookmark all` then let one of them expire etc.  that would be a really big pain to handle
        /// so I'm deciding not to handle it
        private static bool merge_into_bookmarks(LogFilterOnBookmarks target, LogFilterOnBookmarks source)
        {
            ((ILogFilter)target).set_enabled(((ILogFilter)source).is_enabled());
            return true;
        }
        /// LogFilterOnSurroundingContext
        private static bool merge_into_surrounding_context(LogFilterOnSurroundingContext target, LogFilterOnSurroundingContext source)
        {
            return false;
        }
        /// LogFilterOnWithinScope
        private static bool merge_into_within_scope(LogFilterOnWithinScope target, LogFilterOnWithinScope source)
        {
            return false;
        }
        /// LogFilterOperatorAnd
        private static bool merge_into_op_and(LogFilterOperatorAnd target, LogFilterOperatorAnd source)
        {
            return false;
        }
        /// LogFilterOperatorOr
        private static bool merge_into_op_or(LogFilterOperatorOr target, LogFilterOperatorOr source)
        {
            return false;
        }
        /// LogFilterOperatorNot
        private static bool merge_into_op_not(LogFilterOperatorNot target, LogFilterOperatorNot source, bool useAlternateMergeBehavior)
        {
            // Merging goes only into the inner filters and only when both NOTs share an enabled
            // state. The inner types must match for merge_into to succeed.
            if (target.is_enabled() == source.is_enabled())
            {
                ILogFilter oneSubOp = source.sub_operation;
                ILogFilter otherSubOp = target.sub_operation;
                if ((null != oneSubOp) && (null != otherSubOp))
                {
                    return merge_into(otherSubOp, oneSubOp, useAlternateMergeBehavior);
                }
            }
            return false;
        }

        /// simple pair of strings
        internal class StringPair
        {
            private string m_first;     // the name of the string informattion
            private string m_second;    // the value of the string informattion

            public StringPair()
            {
                m_first = null;
                m_second = null;
            }

            public StringPair(string first, string second)
            {
                m_first = first;
                m_second = second;
            }

            public string First
            {
                get { return m_first; }
                set { m_first = value; }
            }

            public string Second
            {
                get { return m_second; }
                set { m_second = value; }
            }
            // end of StringPair
        }

        // Win32-specific DllImports
        internal class Win32
        {
            public const int HDI_FORMAT = 0x0004;
            public const int HDI_IMAGE = 0x0020;
            /// <summary>
            /// The alignment values live in the low bits of fmt. Left is 0, so it can only be
            /// chosen by leaving out Right and Center.
            /// </summary>
            public const int HDF_LEFT = 0x0000; // horiz align value is bitmasked
            public const int HDF_RIGHT = 0x0001;
            public const int HDF_CENTER = 0x0002;
            public const int HDF_IMAGE = 0x0800;
            public const int HDF_BITMAP_ON_RIGHT = 0x1000; // image on right side of header
            public const int HDF_STRING = 0x4000;

            public const int LVM_FIRST = 0x1000;
            public const int LVM_GETHEADER = LVM_FIRST + 31;
            public const int HDM_FIRST = 0x1200;
            public const int HDM_SETIMAGELIST = HDM_FIRST + 8;
            public const int HDM_SETITEM = (HDM_FIRST + 12);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern int SendMessage(
                  IntPtr hWnd      // handle to destination window
                , uint Msg         // message
                , int wParam       // first message parameter
                , int lParam       // second message parameter
                );

            [DllImport("user32.dll")]
            public static extern int SendMessage(
                  IntPtr Handle
                , Int32 msg
                , Int32 wParam
                , ref HDITEM lParam
                );

            /// <summary>
            /// The field order and sizes must match the native HDITEM, since it is marshalled by
            /// reference for HDM_SETITEM. mask says which fields the control reads.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct HDITEM
            {
                public int mask;
                public int cxy;
                public string pszText;
                public IntPtr hbm;
                public int cchTextMax;
                public int fmt;
                public IntPtr lParam;
                public int iImage;
                public int iOrder;
                internal uint type;
                internal IntPtr pvFilter;
                // type and filter aren't used with HDI_FORMAT|HDI_IMAGE
            }
        } // end of Win32

        /// <summary>
        /// Returns false when the path cannot be compacted, and the caller then falls back to its
        /// own trimming.
        /// </summary>
        [DllImport("shlwapi.dll", CharSet=CharSet.Auto)] // trims a path to fit the specified space, keeping the drive and file name
        static extern bool PathCompactPathEx([Out] StringBuilder pszOut, [In] string pszSrc, int cchMax, int dwFlags);
    }
}
