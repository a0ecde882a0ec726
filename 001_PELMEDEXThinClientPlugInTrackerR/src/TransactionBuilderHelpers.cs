using System;
using PELMEDEX.IceLib.Data.TransactionBuilder;
using System.Globalization;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    /// <summary>
    ///   Provide helper methods for the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder"/> namespace.
    /// </summary>
    public static class TransactionBuilderHelpers
    {
        /// <summary>
        ///   Defines the <see cref="DateTime"/> string format needed for the <see cref="PELMEDEX.IceLib.Data.Transaction"/> 
        /// to be built correctly.
        /// </summary>
        public static readonly string DateStringFormat = @"yyyy\-MM\-dd HH\:mm\:ss\.fff";

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        /// specified value.
        /// </summary>
        /// <param name="value">
        ///   The boolean value to set the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> to.
        /// </param>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.BoolData"/>
        /// set to the value specified in the <paramref name="value"/> argument.
        /// </returns>
        public static TransactionParameter GetNewBoolParameter(bool value)
        {
            TransactionParameter param = new TransactionParameter();
            param.DataType = ParameterDataType.BoolData;
            // bool.ToString gives "True" or "False"; the transaction receives that text, not a
            // number.
            param.Value = value.ToString();
            return param;
        }

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        /// specified value.
        /// </summary>
        /// <param name="value">
        ///   The integer value to set the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> to.
        /// </param>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.IntData"/>
        ///   set to the value specified in the <paramref name="value"/> argument.
        /// </returns>
        public static TransactionParameter GetNewIntParameter(int value)
        {
            TransactionParameter param = new TransactionParameter();
            param.DataType = ParameterDataType.IntData;
            // Uses the current culture; for an int this only affects the negative sign.
            param.Value = value.ToString();
            return param;
        }

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        /// specified value.
        /// </summary>
        /// <param name="value">
        ///   The <see cref="DateTime"/> value to set the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> to.
        /// </param>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.DateData"/>
        /// or of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.NullDateData"/>
        /// set to the value specified in the <paramref name="value"/> argument.
        /// </returns>
        public static TransactionParameter GetNewDateTimeParameter(DateTime value)
        {
            TransactionParameter param = new TransactionParameter();

            // Year 1 is treated as the unset DateTime (DateTime.MinValue or default), so it is
            // sent as a null date with an empty value instead of a real date.
            if (value.Year == 1)
            {
                //Check for Null DateTime 
                param.DataType = ParameterDataType.NullDateData;
                param.Value = string.Empty;
            }
            else
            {
                param.DataType = ParameterDataType.DateData;
                // The invariant culture keeps the separators fixed whatever the user's locale,
                // e.g. 2024-03-05 14:07:09.250 always formats as "2024-03-05 14:07:09.250".
                param.Value = value.ToString(DateStringFormat, DateTimeFormatInfo.InvariantInfo);
            }

            return param;
        }

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        /// specified value and with the string checked to be short enough to fit into the <paramref name="maxLength"/>.
        /// </summary>
        /// <param name="value">
        ///   The <see cref="String"/> value to set the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> to.
        /// </param>
        /// <param name="maxLength">
        ///   The maximum length of the string that is inserted into the new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/>.
        /// </param>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.NullStringData"/>
        /// when the <paramref name="value"/> is null or empty string or the 
        /// <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringData"/>.  For both types, the
        /// <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter.Value"/> property will be set to the value of the <paramref name="value"/>
        /// argument.
        /// </returns>
        public static TransactionParameter GetNewStringParameter(string value, int maxLength)
        {
            // Truncates silently instead of failing, e.g. "abcdef" with maxLength 4 becomes
            // "abcd". A null or empty value skips truncation and becomes a null string parameter.
            // A negative maxLength with a non-empty value makes Substring throw.
            if (!String.IsNullOrEmpty(value) && value.Length > maxLength)
            {
                value = value.Substring(0, maxLength);
            }

            return TransactionBuilderHelpers.GetNewStringParameter(value);
        }

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        /// specified value.
        /// </summary>
        /// <param name="value">
        ///   The <see cref="String"/> value to set the <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> to.
        /// </param>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.NullStringData"/>
        /// when the <paramref name="value"/> is null or empty string or the 
        /// <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.StringData"/>.  For both types, the
        /// <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter.Value"/> property will be set to the value of the <paramref name="value"/>
        /// argument.
        /// </returns>
        public static TransactionParameter GetNewStringParameter(string value)
        {
            TransactionParameter param = new TransactionParameter();

            // An empty string is sent as a null string parameter, not as an empty string, so the
            // two cannot be told apart downstream.
            if (String.IsNullOrEmpty(value))
            {
                param.DataType = ParameterDataType.NullStringData;
                param.Value = null;
            }
            else
            {
                param.DataType = ParameterDataType.StringData;
                param.Value = value;
            }

            return param;
        }

        /// <summary>
        ///   Builds a new <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> with the
        ///   <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter.Value"/> of <see cref="null"/>.
        /// </summary>
        /// <returns>
        ///   Returns a <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.TransactionParameter"/> of type <see cref="PELMEDEX.IceLib.Data.TransactionBuilder.ParameterDataType.NullStringData"/>.
        /// </returns>
        public static TransactionParameter GetNewStringNullParameter()
        {
            // Same result as GetNewStringParameter(null), without needing a value.
            TransactionParameter param = new TransactionParameter();

            param.DataType = ParameterDataType.NullStringData;
            param.Value = null;

            return param;
        }
    }
}
