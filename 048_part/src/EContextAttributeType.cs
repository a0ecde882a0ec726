/// <summary>
/// Value type of a context attribute.
/// </summary>
public enum EContextAttributeType {
  eCAT_Int32,
  eCAT_UInt32,
  eCAT_Int64,
  eCAT_UInt64,
  eCAT_Pointer,
  eCAT_String,
  eCAT_UUID
}
