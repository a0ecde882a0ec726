// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the data type of a stored-procedure parameter.
namespace PELMEDEX.IceLib.Data.TransactionBuilder
{
    public enum ParameterDataType
    {
        StringData,
        NullStringData,
        IntData,
        BoolData,
        DateData,
        NullDateData,
        // the spellings part 046 names
        String, DateTime, Integer, StringNull, Int, Boolean, Long, Varchar, NullString, BigIntNull,
        VarChar, Null, BigInt, Bit, NullDateTime, DateTimeNull, VarcharDBNULL, Int64, NVarChar, Int32,
        VarChar_NULL, LongNull, BooleanNull, Datetime, BigInt_Null, IntegerDBNULL, Timestamp, Numeric, NullInt, NullBoolean,
        NVarChar_Null, Integer64, DateTime_Null, String_Null, SP_NVARCHAR, SP_NULL, NvarcharNotNull, Nvarchar, Null_STRING, Integer64Null,
        IntNull, TimestampDBNULL, Integer_NULL, Bit_Null, SmallIntNotNull, SP_SMALLDATETIME, SP_INT, SP_DATETIME, Number, Null_DATETIME,
        NullInt64, NullInt32, Double, DateTimeNotNull, DateTimeDouble, Char, Bool, Variant, UInt64, SmallInt,
        SP_INT_NULL, Null_, Int4, Int32_Null, DbTimeStamp, DbDate, DateTime_NULL, CharNull, STRING_, NullBool,
        INTEGER, Character, BoolNull, AsciiString, SmallDateTime, SP_BOOLEAN, SP_BIT, Null_BOOL, Guid, Boolean_Null,
        BitNull, BitNotNull, AnsiVarchar
    }
}
