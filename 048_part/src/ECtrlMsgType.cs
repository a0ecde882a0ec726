/// <summary>
/// Control message kinds, numbered 0 through 4 in declaration order.
/// </summary>
public enum ECtrlMsgType {
  ctrl_msg_type_none,
  ctrl_msg_type_header,
  ctrl_msg_type_channel,
  ctrl_msg_type_context_attrib,
  ctrl_msg_type_overflow
}
