/// <summary>
/// User message subtypes, numbered from 0 in declaration order; for example, user_msg_type_error is
/// 2.
/// </summary>
public enum EUserMsgSubtype {
  user_msg_type_note,
  user_msg_type_warning,
  user_msg_type_error,
  user_msg_type_assert,
  user_msg_type_scope_enter,
  user_msg_type_scope_exit,
  user_msg_type_generic_ctor,
  user_msg_type_generic_dtor,
  user_msg_type_start_logging,
  user_msg_type_stop_logging
}
