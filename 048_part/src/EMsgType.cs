/// <summary>
/// Top-level message kinds; default numbering gives 0, 1 and 2.
/// </summary>
public enum EMsgType {
  msg_type_user,
  msg_type_control,
  msg_type_corrupt
}
