/*
 * Produces the text and the drawing for each cell of the log list. Per-column helpers turn a
 * LogMessage into a string. RenderLogColumnText returns that string for plain-text uses such as
 * column auto-sizing, and RenderLogColumn paints it into a sub-item rectangle. Painting sends most
 * columns through RenderLogColumnGeneralString, the message column through
 * RenderLogColumnMessageString (which lays newline-separated pieces and a grey hint side by side
 * on one line), and the icon column through an image list. Topic, context attribute, bookmark and
 * nested-log lookups read form state, with log file names cached per log source id, and the event
 * handlers refit the bookmark font, header height and column widths.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime;
using Microsoft.Win32;

namespace PELMEDEX.LogViewer {
    public partial class LogWindow : Form {
        private LogSeekDataBoundsHandler m_SeekDataBoundsDelgt;

        #region RENDERING

        /// <summary>
        /// Maps one column of one message to plain text by calling the same per-column helper that
        /// RenderLogColumn paints with, so measured or copied text matches the cell. Column types
        /// with no case of their own are treated as context-attribute columns by
        /// RenderLogColumnTextDefault. The message column joins message and hint with one space, so
        /// a message with no hint ends in a trailing space. A constructor message "init" whose
        /// pointer helper returns 0x1f yields "init Construct Object 0x1f".
        /// </summary>
        private string RenderLogColumnText( ColumnDef col,
                                            LogMessage msg,
                                            bool translateNewLinesForRendering ) {
            string Data = string.Empty;

            // col.m_type is a uint, so every enum member is cast to uint to serve as a case label.
            switch ( col.m_type )
            {
                case ( uint )ColumnManagement.EColType.eColType_MsgType:
                    Data = RenderLogColumnTextMsgType( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Subsystem:
                    Data = RenderLogColumnTextSubsystem( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Topic:
                    Data = RenderLogColumnTextTopic( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_TraceLevel:
                    Data = RenderLogColumnTextTraceLevel( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Timestamp:
                    Data = RenderLogColumnTextTimestamp( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_CallLevel:
                    Data = RenderLogColumnTextCallLevel( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_ThreadId:
                    Data = RenderLogColumnTextThreadId( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_InException:
                    Data = RenderLogColumnTextInException( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_FunctionName:
                    Data = RenderLogColumnTextFunctionName( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Filename:
                    Data = RenderLogColumnTextFilename( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_LineNumber:
                    Data = RenderLogColumnTextLineNumber( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Icon:
                    // DO NOTHING. 
                    // There is no simple way to show an image in a ListViewItem subitem text.
                    // ListView handles this column in other way: it uses SmallIcons to show images.
                    Data = string.Empty;
                    break;

                case ( uint )ColumnManagement.EColType.eColType_TrustLevel:
                    Data = RenderLogColumnTextTrustLevel( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_EncryptionCxt:
                    Data = RenderLogColumnTextEncryptionCxt( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Date:
                    Data = RenderLogColumnTextDate( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_LogfileName:
                    Data = RenderLogColumnTextLogfile( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_BookmarkText:
                    Data = RenderLogColumnTextBookmarkText( msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Message:
                    Data = String.Format( "{0} {1}",
                                          RenderLogColumnTextMessage( msg, translateNewLinesForRendering ),
                                          RenderLogColumnTextMessageHint( msg ) );
                    break;

                default:
                    Data = RenderLogColumnTextDefault( col, msg );
                    break;
            }

            return Data;
        }

        /// <summary>
        /// Paints one sub-item of a list row. Bookmarked rows use bookmarkFont, the bold underlined
        /// font rebuilt in ListView_FontChanged, instead of the list font. Every string column has
        /// its horizontal alignment converted through Helpers.horz_align_to_string_align. Only the
        /// file name column asks for path-style shortening; the other string columns get the
        /// default character trimming, which becomes an end ellipsis when drawn.
        /// </summary>
        private void RenderLogColumn( PaintEventArgs e,
                                      Rectangle rcSubItem,
                                      ColumnDef col,
                                      Color backColor,
                                      bool bSelected,
                                      bool bIsBookmarked,
                                      LogMessage msg ) {

            Font f = bIsBookmarked ? bookmarkFont : listView1.Font;

            switch ( col.m_type )
            {
                case ( uint )ColumnManagement.EColType.eColType_MsgType:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextMsgType( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Subsystem:
                    RenderLogColumnGeneralString( e,
                                                  f,
                              rcSubItem,
                                                  RenderLogColumnTextSubsystem( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Topic:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextTopic( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_TraceLevel:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextTraceLevel( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Timestamp:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextTimestamp( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_CallLevel:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextCallLevel( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_ThreadId:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextThreadId( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_InException:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextInException( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_FunctionName:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextFunctionName( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                // File names use the EllipsisPath overload, so a long path loses characters from
                // its middle and keeps its start and file name, instead of being cut at the right
                // edge.
                case ( uint )ColumnManagement.EColType.eColType_Filename:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextFilename( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ),
                                                  StringTrimming.EllipsisPath );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_LineNumber:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextLineNumber( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                // The icon column draws an image from the message kind, so font and alignment do
                // not apply to it.
                case ( uint )ColumnManagement.EColType.eColType_Icon:
                    RenderLogColumnTypeIcon( e,
                                             rcSubItem,
                                             col,
                                             backColor,
                                             bSelected,
                                             msg );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_TrustLevel:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextTrustLevel( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_EncryptionCxt:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextEncryptionCxt( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_Date:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextDate( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_LogfileName:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextLogfile( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                case ( uint )ColumnManagement.EColType.eColType_BookmarkText:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextBookmarkText( msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

                // The message column is drawn in pieces by RenderLogColumnMessageString, which
                // keeps trailing spaces and splits at newlines. measureOnly is false so the text
                // is really drawn, and the width it returns is not needed here.
                case ( uint )ColumnManagement.EColType.eColType_Message:
                    string messageString = RenderLogColumnTextMessage( msg, true );
                    string hintString = RenderLogColumnTextMessageHint( msg );
                    RenderLogColumnMessageString( e.Graphics,
                                                  rcSubItem,
                                                  f,
                                                  messageString,
                                                  hintString,
                                                  bSelected,
                                                  false );
                    break;

                // Any column type outside the listed ones shows a context attribute value picked
                // by RenderLogColumnTextDefault.
                default:
                    RenderLogColumnGeneralString( e,
                                                  f,
                                                  rcSubItem,
                                                  RenderLogColumnTextDefault( col, msg ),
                                                  bSelected,
                                                  Helpers.horz_align_to_string_align( col.m_align ) );
                    break;

            }
        }

        /// <summary>
        /// Gives a short label for the message kind. Control messages are labelled by their control
        /// subtype, user messages by their user subtype, and corrupt messages get a fixed label. A
        /// subtype with no case in the inner switches, such as the overflow control subtype, leaves
        /// the label empty.
        /// </summary>
        private string RenderLogColumnTextMsgType( LogMessage msg ) {
            string Data = string.Empty;

            switch ( msg.msg_type() )
            {
                case EMsgType.msg_type_control:
                    switch ( msg.ctrl_msg_type() )
                    {
                        case ECtrlMsgType.ctrl_msg_type_header:
                            Data = "Header Entry"; break;

                        case ECtrlMsgType.ctrl_msg_type_channel:
                            Data = "Topic Def";
                            break;

                        case ECtrlMsgType.ctrl_msg_type_context_attrib:
                            Data = "Ctx Attrib Def";
                            break;
                    }
                    break;

                case EMsgType.msg_type_corrupt:
                    Data = "Corrupt Msg";
                    break;

                case EMsgType.msg_type_user:
                    switch ( msg.user_msg_type() )
                    {
                        case EUserMsgSubtype.user_msg_type_start_logging:
                            Data = "Start Tracing";
                            break;

                        case EUserMsgSubtype.user_msg_type_stop_logging:
                            Data = "Stop Tracing";
                            break;

                        case EUserMsgSubtype.user_msg_type_note:
                            Data = "Note";
                            break;

                        case EUserMsgSubtype.user_msg_type_warning:
                            Data = "Warning";
                            break;

                        case EUserMsgSubtype.user_msg_type_error:
                            Data = "Error";
                            break;

                        case EUserMsgSubtype.user_msg_type_assert:
                            Data = "Assert";
                            break;

                        case EUserMsgSubtype.user_msg_type_scope_enter:
                            Data = "Enter Scope";
                            break;

                        case EUserMsgSubtype.user_msg_type_scope_exit:
                            Data = "Exit Scope";
                            break;

                        case EUserMsgSubtype.user_msg_type_generic_ctor:
                            Data = "Construction";
                            break;

                        case EUserMsgSubtype.user_msg_type_generic_dtor:
                            Data = "Destruction";
                            break;
                    }
                    break;
            }

            return Data;
        }

        /// <summary>
        /// Returns the subsystem of the first topic in m_logTopics whose Hash equals the message's
        /// topic hash. Control messages, and messages whose hash matches no topic, give an empty
        /// string. The scan is linear in the number of topics and runs for every painted cell of
        /// this column.
        /// </summary>
        private string RenderLogColumnTextSubsystem( LogMessage msg ) {
            string Data = string.Empty;

            if ( msg.msg_type() != EMsgType.msg_type_control )
            {
                foreach ( Topic channel in m_logTopics )
                {
                    if ( channel.Hash == msg.topic_hash() )
                    {
                        Data = channel.Subsystem;
                        break;
                    }
                }
            }

            return Data;
        }

        private string RenderLogColumnTextTopic( LogMessage msg ) {
            return RenderLogColumnTextTopic( msg, false );
        }

        /// <summary>
        /// Uses the same hash lookup as the subsystem column. With includeSubsystemName true the
        /// result is "Subsystem:Topic", so subsystem "Net" and topic "Socket" give "Net:Socket".
        /// The one-argument overload used by the column asks for the topic name alone.
        /// </summary>
        private string RenderLogColumnTextTopic( LogMessage msg, bool includeSubsystemName ) {
            string Data = string.Empty;

            if ( msg.msg_type() != EMsgType.msg_type_control )
            {
                foreach ( Topic channel in m_logTopics )
                {
                    if ( channel.Hash == msg.topic_hash() )
                    {
                        Data = includeSubsystemName ? channel.Subsystem + ":" + channel.TopicName
                                                    : channel.TopicName;
                        break;
                    }
                }
            }

            return Data;
        }

        private string RenderLogColumnTextTraceLevel( LogMessage msg ) {
            string Data = string.Empty;

            // The cast to int prints the numeric level rather than the enum member's name.
            if ( msg.msg_type() != EMsgType.msg_type_control )
                Data = ((int)msg.trace_level()).ToString();

            return Data;
        }

        /// <summary>
        /// Formats with the effective zone offset; the final false is the flag that the date column
        /// passes as true.
        /// </summary>
        private string RenderLogColumnTextTimestamp( LogMessage msg ) {
            return Helpers.timestamp_as_string( msg.timestamp(), m_EffectiveZoneOffset, false );
        }

        /// <summary>
        /// Call level, and trust level below, are shown as plain numbers and only for non-control
        /// messages.
        /// </summary>
        private string RenderLogColumnTextCallLevel( LogMessage msg ) {
            string Data = string.Empty;

            if ( msg.msg_type() != EMsgType.msg_type_control )
                Data = msg.call_level().ToString();

            return Data;
        }

        private string RenderLogColumnTextTrustLevel( LogMessage msg ) {
            string Data = string.Empty;

            if ( msg.msg_type() != EMsgType.msg_type_control )
                Data = msg.trust_level().ToString();

            return Data;
        }

        private string RenderLogColumnTextEncryptionCxt( LogMessage msg ) {
            string Data = string.Empty;

            // Only encrypted user messages that carry a key id show "category/instance"; a key
            // with category 2 and instance 5 shows "2/5".
            if ( msg.msg_type() == EMsgType.msg_type_user && msg.is_encrypted()
                 && msg.crypto_key_id() != null )
            {
                Data = string.Format( "{0}/{1}",
                                       msg.crypto_key_id().category(),
                                       msg.crypto_key_id().instance() );
            }

            return Data;
        }

        /// <summary>
        /// Formats the timestamp with the flag set to true and keeps only the text before the first
        /// space, so a formatted value "A B" yields "A". If the formatted text has no space, it is
        /// returned whole.
        /// </summary>
        private string RenderLogColumnTextDate( LogMessage msg ) {
            string strDate = Helpers.timestamp_as_string( msg.timestamp(),
                                                          m_EffectiveZoneOffset,
                                                          true );

            // The date is everything up to the first space.
            int nFirstSpaceDelimiter = strDate.IndexOf( ' ' );
            if ( nFirstSpaceDelimiter > -1 )
                strDate = strDate.Substring( 0, nFirstSpaceDelimiter );

            return strDate;
        }

        /// <summary>
        /// Returns the log file name recorded in the header of the nested log that produced a user
        /// message; other message types give an empty string. Results are cached in
        /// m_cachedLogHeaderMap keyed by the byte log source id, including the "[Not available]"
        /// and empty results, so each id is searched once while its entry stays in the map. An
        /// exception anywhere in the lookup returns "[Error]" without caching, so the next paint
        /// tries again.
        /// </summary>
        private string RenderLogColumnTextLogfile( LogMessage msg ) {
            if ( msg.msg_type() != EMsgType.msg_type_user )
                return string.Empty;

            try
            {
                byte msgLogId = msg.log_source_id();

                // This check lets later paints of the same log source skip the header search.
                if ( m_cachedLogHeaderMap.ContainsKey( msgLogId ) )
                    return m_cachedLogHeaderMap[msgLogId];

                // A null header for this id is cached as "[Not available]".
                BinLogHeader msgLog = m_interfaceRawLogFile.nested_log_header_for_id( msgLogId );
                if ( msgLog == null )
                {
                    m_cachedLogHeaderMap.Add( msgLogId, "[Not available]" );
                    return m_cachedLogHeaderMap[msgLogId];
                }

                // Header entries are scanned from last to first, so when several entries are named
                // FILENAME (compared ignoring case) the last one wins. With three entries the loop
                // visits 2, 1, 0. With no entries the start index is -1, the body never runs and
                // the empty-string result below is cached.
                for ( int i = (int)( msgLog.num_header_entries() - 1 ); i >= 0; i-- )
                {
                    HeaderEntry kvHeaderEntry = msgLog.header_entry_at( ( uint )i );
                    if ( kvHeaderEntry != null
                         && string.Equals( kvHeaderEntry.name(),
                                           "FILENAME",
                                           StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        m_cachedLogHeaderMap.Add( msgLogId, kvHeaderEntry.value() );
                        return m_cachedLogHeaderMap[msgLogId];
                    }
                }
                // No FILENAME entry was found: an empty string is cached so this header is not
                // searched again.
                m_cachedLogHeaderMap.Add( msgLogId, string.Empty );
                return m_cachedLogHeaderMap[msgLogId];
            }
            catch ( Exception )
            {
            }

            return "[Error]";
        }

        /// <summary>
        /// Shows the text of the user bookmark found for this message's timestamp through
        /// m_userBookmarks.find_bookmark. Only user messages can show bookmark text, and a message
        /// with no bookmark shows nothing.
        /// </summary>
        private string RenderLogColumnTextBookmarkText( LogMessage msg ) {
            if ( msg.msg_type() != EMsgType.msg_type_user )
                return string.Empty;

            // locate bookmark
            PersistedBookmark existingBookmark = m_userBookmarks.find_bookmark( msg.timestamp() );
            if ( existingBookmark != null )
                return existingBookmark.message;

            return string.Empty;
        }

        /// <summary>
        /// Formats the thread id as lower-case hex with a 0x prefix, so 4660 gives "0x1234";
        /// control messages show nothing.
        /// </summary>
        private string RenderLogColumnTextThreadId( LogMessage msg ) {
            string Data = string.Empty;
            if ( msg.msg_type() != EMsgType.msg_type_control )
                Data = string.Format( "0x{0:x}", msg.thread_id() );

            return Data;
        }

        /// <summary>
        /// Marks with a single "X" the non-control messages logged while an exception was
        /// unwinding; all others are empty.
        /// </summary>
        private string RenderLogColumnTextInException( LogMessage msg ) {
            string Data = string.Empty;
            if ( msg.msg_type() != EMsgType.msg_type_control )
                if ( msg.in_exception_unwind() )
                    Data = "X";

            return Data;
        }

        private string RenderLogColumnTextFunctionName( LogMessage msg ) {
            return msg.msg_type() == EMsgType.msg_type_control ? string.Empty
                                                               : msg.function_name();
        }

        /// <summary>
        /// The message holds a file id, which the interop call turns into a path string; control
        /// messages have none.
        /// </summary>
        private string RenderLogColumnTextFilename( LogMessage msg ) {
            return msg.msg_type() == EMsgType.msg_type_control ? string.Empty
                    : i3trace_dotnet_reader_interop.depot_path_from_file_id( msg.file_name() );
        }

        private string RenderLogColumnTextLineNumber( LogMessage msg ) {
            return msg.msg_type() == EMsgType.msg_type_control ? string.Empty
                                                               : msg.line_number().ToString();
        }

        /// <summary>
        /// Picks an index into listView1.imagesMessageTypes from the message kind and draws that
        /// image. -1 means no image, which is what header and overflow control messages get, and so
        /// does any subtype without a case. Asserts reuse the error image.
        /// </summary>
        private void RenderLogColumnTypeIcon( PaintEventArgs e,
                                              Rectangle rcSubItem,
                                              ColumnDef col,
                                              Color backColor,
                                              bool bSelected,
                                              LogMessage msg ) {
            int iImgIndex = -1;

            switch ( msg.msg_type() )
            {
                case EMsgType.msg_type_control:
                    switch ( msg.ctrl_msg_type() )
                    {
                        case ECtrlMsgType.ctrl_msg_type_header:
                        case ECtrlMsgType.ctrl_msg_type_overflow:
                            // do nothing for these ...
                            break;

                        case ECtrlMsgType.ctrl_msg_type_channel:
                            iImgIndex = IMAGE_CTRL_ADDTOPIC;
                            break;

                        case ECtrlMsgType.ctrl_msg_type_context_attrib:
                            iImgIndex = 9;
                            break;
                    }
                    break;
                case EMsgType.msg_type_corrupt:
                    iImgIndex = IMAGE_USER_CORRUPTMSG;
                    break;

                case EMsgType.msg_type_user:
                    switch ( msg.user_msg_type() )
                    {
                        case EUserMsgSubtype.user_msg_type_start_logging:
                            iImgIndex = 0;
                            break;

                        case EUserMsgSubtype.user_msg_type_stop_logging:
                            iImgIndex = 1;
                            break;

                        case EUserMsgSubtype.user_msg_type_note:
                            iImgIndex = 2;
                            break;

                        case EUserMsgSubtype.user_msg_type_warning:
                            iImgIndex = 3;
                            break;

                        case EUserMsgSubtype.user_msg_type_error:
                            iImgIndex = 4;
                            break;

                        case EUserMsgSubtype.user_msg_type_assert:
                            iImgIndex = 4; /* Same as icon as error since it is a hard error.  */
                            break;

                        case EUserMsgSubtype.user_msg_type_scope_enter:
                            iImgIndex = 5;
                            break;

                        case EUserMsgSubtype.user_msg_type_scope_exit:
                            iImgIndex = 6;
                            break;

                        case EUserMsgSubtype.user_msg_type_generic_ctor:
                            iImgIndex = 7;
                            break;

                        case EUserMsgSubtype.user_msg_type_generic_dtor:
                            iImgIndex = 8;
                            break;
                    }
                    break;
            }

            if ( iImgIndex > -1 )
                RenderLogColumnGeneralIcon( e, rcSubItem, iImgIndex, bSelected );
        }

        /// <summary>
        /// Builds the main message text. User messages are indented by nesting depth, optionally
        /// prefixed by the function name, and end with the expanded format message. Control
        /// messages get a bracketed description. Corrupt messages get a banner and a '\n' before
        /// whatever text could still be expanded, and RenderLogColumnMessageString draws the part
        /// after that '\n' right after the banner on the same line.
        /// </summary>
        internal string RenderLogColumnTextMessage( LogMessage msg, bool translateNewlines ) {
            string Data = string.Empty;

            switch ( msg.msg_type() )
            {
                case EMsgType.msg_type_user:
                    // Build call indentation if traces are indented by call nesting.
                    StringBuilder sb = new StringBuilder();
                    // Call level is capped at 20 and each level adds four spaces, so the indent is
                    // at most 80 spaces. A level of 3 gives 12 spaces, and a level of 25 is
                    // treated as 20.
                    byte callLevel = Math.Max( Math.Min( msg.call_level(), ( byte )20 ), ( byte )0 );
                    sb.Append( new string( ' ', callLevel * 4 ) );

                    // The function name is added when m_bShowFunctionName is set, and always for
                    // scope enter and exit messages. Level 2, function "Foo" and message "bar"
                    // give 8 spaces followed by "Foo : bar". A null or empty name adds nothing,
                    // not even the separator.
                    if ( m_bShowFunctionName
                         || msg.user_msg_type() == EUserMsgSubtype.user_msg_type_scope_enter
                         || msg.user_msg_type() == EUserMsgSubtype.user_msg_type_scope_exit )
                    {
                        string strFunctionName = msg.function_name();
                        if ( !string.IsNullOrEmpty( strFunctionName ) )
                        {
                            sb.Append( strFunctionName );
                            sb.Append( " : " );
                        }
                    }

                    sb.Append( msg.expand_format_message() );
                    Data = sb.ToString();
                    break;

                case EMsgType.msg_type_control:

                    ECtrlMsgType ctrlMsgType = msg.ctrl_msg_type();

                    switch ( ctrlMsgType )
                    {
                        case ECtrlMsgType.ctrl_msg_type_header:
                            Data = "[Header Entry]";
                            break;

                        // The topic is found by hash as in the topic column. An unknown hash
                        // leaves "*NA*", so the text reads "[Added Topic ID: *NA*]".
                        case ECtrlMsgType.ctrl_msg_type_channel:
                            string strBuilder = "*NA*";

                            foreach ( Topic channel in m_logTopics )
                            {
                                if ( channel.Hash == msg.topic_hash() )
                                {
                                    strBuilder = string.Format( "{0}:{1}",
                                                                channel.Subsystem,
                                                                channel.TopicName );
                                    break;
                                }
                            }

                            Data = string.Format( "[Added Topic ID: {0}]",
                                                  strBuilder );
                            break;

                        case ECtrlMsgType.ctrl_msg_type_context_attrib:
                            Data = "[Added Context Attribute]";
                            break;
                    }
                    break;

                case EMsgType.msg_type_corrupt:
                    Data = " *** CORRUPT MESSAGE *** \n" + msg.expand_format_message();
                    break;
            }
            return Data;
        }

        /// <summary>
        /// Builds a trailing hint for object construction and destruction messages. It writes
        /// "Construct Object " or "Destruct Object " followed by the value from
        /// Helpers.get_this_pointer in lower-case hex, such as 0x7ffe10. Every other message gets
        /// an empty hint, which RenderLogColumnMessageString then does not draw.
        /// </summary>
        internal string RenderLogColumnTextMessageHint( LogMessage msg ) {
            string Data = string.Empty;

            if ( msg.msg_type() == EMsgType.msg_type_user )
            {
                StringBuilder strBuilder = new StringBuilder();

                switch ( msg.user_msg_type() )
                {
                    case EUserMsgSubtype.user_msg_type_generic_ctor:
                        strBuilder.Append( "Construct Object " );
                        strBuilder.Append( string.Format( "0x{0:x}",
                                                           Helpers.get_this_pointer( m_logContextAttributeDefs,
                                                                                     msg ) ) );
                        break;

                    case EUserMsgSubtype.user_msg_type_generic_dtor:
                        strBuilder.Append( "Destruct Object " );
                        strBuilder.Append( string.Format( "0x{0:x}",
                                                           Helpers.get_this_pointer( m_logContextAttributeDefs,
                                                                                     msg ) ) );
                        break;
                }

                Data = strBuilder.ToString();
            }

            return Data;
        }

        /// <summary>
        /// Renders a context attribute column. The active attribute ids and their values are walked
        /// in parallel, and an entry matches when its attribute id equals the column type minus 50,
        /// so a column of type 53 matches attribute id 3. The value is formatted with that
        /// attribute definition's display format. The loop does not stop at a match, so if an id
        /// appears twice the last entry with a known definition wins, and no match leaves the cell
        /// empty.
        /// </summary>
        private string RenderLogColumnTextDefault( ColumnDef col, LogMessage msg ) {
            string Data = string.Empty;

            ActiveAttributesVect_t activeAttribs = msg.active_context_attributes;
            ActiveAttributeValuesVect_t activeAttribVals = msg.active_context_attribute_values;

            // Only as many pairs as the shorter list are read: 4 ids and 3 values examine 3
            // entries, and a null list examines none.
            int numAttribs = ( activeAttribs != null && activeAttribVals != null ) ? Math.Min( activeAttribs.Count,
                                                                                               activeAttribVals.Count ) : 0;
            for ( int indxAttrib = 0; indxAttrib < numAttribs; indxAttrib++ )
            {
                ContextAttribValRef attribRef = activeAttribs[indxAttrib];
                if ( attribRef.attrib_id() == ( col.m_type - 50u ) )
                {
                    // locate definition of the attribute  ...
                    BinLogContextAttribute contextAttr = LookupContextAttributeForId( attribRef.attrib_id() );
                    if ( contextAttr != null )
                    {
                        // The value's ToString text is expanded through the definition's display
                        // format by the interop formatter.
                        Data = i3trace_dotnet_reader_interop.expand_format_message( contextAttr.display_format(),
                                                                                     activeAttribVals[indxAttrib].ToString() );
                    }
                }
            }
            return Data;
        }

        /// <summary>
        /// Used by every string column except the file name: character trimming, which the longer
        /// overload turns into an end ellipsis.
        /// </summary>
        private void RenderLogColumnGeneralString( PaintEventArgs e,
                                                   Font font,
                                                   Rectangle rcSubItem,
                                                   string Data,
                                                   bool bSelected,
                                                   StringAlignment align ) {
            RenderLogColumnGeneralString( e,
                                          font,
                                          rcSubItem,
                                          Data,
                                          bSelected,
                                          align,
                                          StringTrimming.EllipsisCharacter );
        }

        /// <summary>
        /// Draws one line of cell text with TextRenderer. If the row is selected and the window has
        /// focus, the text colour is HighlightText; if selected without focus it is
        /// InactiveCaptionText; otherwise it is WindowText. The trimming mode becomes
        /// TextFormatFlags: Word a word break, EllipsisWord a word ellipsis, EllipsisPath a
        /// shortened path plus end ellipsis, None and Character nothing, any other an end ellipsis.
        /// </summary>
        private void RenderLogColumnGeneralString( PaintEventArgs e,
                                                   Font font,
                                                   Rectangle rcSubItem,
                                                   string Data,
                                                   bool bSelected,
                                                   StringAlignment align,
                                                   StringTrimming trimMode ) {
            StringFormat strFormat = new StringFormat(
                StringFormatFlags.MeasureTrailingSpaces
                | StringFormatFlags.NoWrap );
            strFormat.Trimming = trimMode;
            strFormat.Alignment = strFormat.LineAlignment = align;

            Color textColor = bSelected ? this.ContainsFocus ? SystemColors.HighlightText : SystemColors.InactiveCaptionText
                                                             : SystemColors.WindowText;

            // NoPrefix keeps an '&' in log text from being read as a mnemonic marker.
            // PreserveGraphicsClipping keeps the Graphics clip in effect. NoPadding starts the
            // text right at the cell edge.
            TextFormatFlags flags = TextFormatFlags.NoPrefix |
                                    TextFormatFlags.SingleLine |
                                    TextFormatFlags.PreserveGraphicsClipping |
                                    TextFormatFlags.NoPadding;


            switch ( trimMode )
            {
                case StringTrimming.None:
                case StringTrimming.Character:
                    break;

                case StringTrimming.Word:
                    flags |= TextFormatFlags.WordBreak;
                    break;

                case StringTrimming.EllipsisWord:
                    flags |= TextFormatFlags.WordEllipsis;
                    break;

                case StringTrimming.EllipsisPath:

                    // Let the renderer shorten the path once outside the visible cell, so that
                    // the ellipsized path can then be drawn with an end ellipsis.
                    flags |= TextFormatFlags.PathEllipsis;

                    // Path ellipsis shortens at backslashes, so '/' is converted first and
                    // converted back after shortening; "a/b/c/d.cpp" is measured as "a\b\c\d.cpp".
                    string PathData = Data.Replace( '/', '\\' );
                    // Perform and off screen render ... 
                    RectangleF bounds = e.Graphics.ClipBounds;
                    e.Graphics.SetClip( rcSubItem );
                    TextRenderer.DrawText( e.Graphics,
                                           PathData,
                                           font,
                                           new Rectangle( rcSubItem.Left + rcSubItem.Width + 7,
                                                          rcSubItem.Top,
                                                          rcSubItem.Width - 3,
                                                          rcSubItem.Height ),
                                           Color.Red,
                                           flags | TextFormatFlags.ModifyString );
                    e.Graphics.SetClip( bounds );

                    Data = PathData.Replace( '\\', '/' );
                    // The rewritten string keeps its original length, so the shortened text is
                    // followed by a '\0', and everything from that character on is dropped. A path
                    // that already fits contains no '\0' and is kept whole.
                    int sz = Data.IndexOf( '\0' );
                    if ( sz > -1 )
                        Data = Data.Substring( 0, sz );

                    // PathEllipsis is cleared because the text is already shortened. EndEllipsis
                    // then trims only if the real cell is still too narrow, for example by the 3
                    // pixels the measuring rectangle left out.
                    flags &= ~( ( TextFormatFlags )( ( int )TextFormatFlags.PathEllipsis ) );
                    flags |= TextFormatFlags.EndEllipsis;
                    break;

                default:
                    flags |= TextFormatFlags.EndEllipsis;
                    break;
            }

            // Center and Far map to HorizontalCenter and Right; Near adds no flag, so the text
            // sits on the left.
            switch ( align )
            {
                case StringAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;

                case StringAlignment.Far:
                    flags |= TextFormatFlags.Right;
                    break;
            }

            // The final draw fills the whole sub-item rectangle with the chosen colour and flags.
            TextRenderer.DrawText( e.Graphics,
                                   Data,
                                   font,
                                   rcSubItem,
                                   textColor,
                                   flags );
        }

        /// <summary>
        /// Returns the pixel width of the text as GDI+ lays it out in layoutRect with the given
        /// format. It measures one character range spanning the whole string and takes the bounds
        /// of the resulting region. Null or empty text gives 0. One pixel is added before
        /// truncating, so 41.3 becomes 42 and an exact 41.0 also becomes 42. The measurable ranges
        /// set here stay on the caller's format object afterwards.
        /// </summary>
        private int DoMeasureText( Graphics g,
                                   Font font,
                                   RectangleF layoutRect,
                                   string text,
                                   StringFormat format ) {
            if ( string.IsNullOrEmpty( text ) )
                return 0;

            CharacterRange[] charRangesArry = { new CharacterRange( 0, text.Length ) };

            Region[] stringRegions = new Region[1];

            format.SetMeasurableCharacterRanges( charRangesArry );
            stringRegions = g.MeasureCharacterRanges( text,
                                                      font,
                                                      layoutRect,
                                                      format );

            RectangleF tempBounds = stringRegions[0].GetBounds( g );

            return ( int )( tempBounds.Width + 1.0f );
        }


        /// <summary>
        /// Draws the message column, or with measureOnly only measures it, and returns the width
        /// used in pixels. The text is cut at each '\n', and each piece is placed where the
        /// measured width of the previous one ended, all on one line. The hint then follows in its
        /// own colour. "ab\ncd" draws "ab", advances by its width and draws "cd" right after it.
        /// Once the x position reaches the right edge, the remaining pieces are neither drawn nor
        /// measured. messageString must not be null.
        /// </summary>
        private int RenderLogColumnMessageString( Graphics  graphics,
                                                  Rectangle rcSubItem,
                                                  Font      font,
                                                  string    messageString,
                                                  string    hintString,
                                                  bool      bSelected,
                                                  bool      measureOnly ) {
            // crude protection against excessively long messages, which overwhelm virtual allocations
            if ( messageString.Length > 4096 )
                messageString = messageString.Substring( 0, 4096 );

            // The format is a clone of GenericTypographic, so measured widths carry no extra
            // padding and the pieces sit right next to each other, while the shared instance stays
            // unchanged. GenericTypographic sets NoClip and LineLimit; clearing them clips text at
            // the sub-rectangle and still draws a line that only partly fits.
            StringFormat strFormat = ( StringFormat )StringFormat.GenericTypographic.Clone();
            strFormat.FormatFlags |= StringFormatFlags.NoWrap;
            // spaces at end of line are important for logging message display
            strFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            strFormat.FormatFlags &= ~StringFormatFlags.NoClip;
            strFormat.FormatFlags &= ~StringFormatFlags.LineLimit;
            strFormat.Trimming = StringTrimming.EllipsisCharacter;

            int currentX = rcSubItem.Left;
            // Message text uses the same colour rule as other cells, as brushes for
            // Graphics.DrawString.
            Brush fore = bSelected ? this.ContainsFocus ? SystemBrushes.HighlightText : SystemBrushes.InactiveCaptionText
                                   : SystemBrushes.WindowText;
            
            int currentCharPos = 0;

            // consume render space until we've explicitly run past the edges of the column or 
            // until we've exhausted the original message string
            while ( currentX < rcSubItem.Right && messageString.Length > currentCharPos )
            {
                // expand render space to occupy remainder of cell
                RectangleF subRect = new RectangleF(currentX, rcSubItem.Top, rcSubItem.Right - currentX, rcSubItem.Height);

                // seek for embedded new-line characters
                int newlineLocation = messageString.IndexOf( '\n', currentCharPos );

                // render up to the newline character
                // .Net text rendering doesn't correctly handle newline characters within the string.
                if ( newlineLocation > -1 )
                {
                    // The piece before the newline is empty when two newlines are adjacent; it
                    // measures 0 and does not advance the position.
                    string subString = messageString.Substring( currentCharPos, newlineLocation - currentCharPos );

                    if ( !measureOnly )
                        graphics.DrawString( subString,
                                             font,
                                             fore, 
                                             subRect,
                                             strFormat );

                    // The next piece starts where this one's measured width ends.
                    currentX += this.DoMeasureText( graphics, font, subRect, subString, strFormat );

                    // then increment our position immediately after the new line
                    currentCharPos = newlineLocation + 1;
                }
                // render the entire string after the current position
                else if ( currentCharPos == 0 )
                {
                    // there are no newline characters in this string: we can short-circuit and return here
                    if ( !measureOnly )
                        graphics.DrawString( messageString,
                                             font,
                                             fore, 
                                             subRect,
                                             strFormat );

                    currentX += DoMeasureText( graphics, font, subRect, messageString, strFormat );
                    currentCharPos = messageString.Length;
                }
                // render the entire string beginning at the current position
                else
                {
                    // Reached after at least one newline: the remainder after the last newline is
                    // drawn and ends the loop.
                    string visibleText = messageString.Substring( currentCharPos );

                    if ( !measureOnly )
                        graphics.DrawString( visibleText,
                                             font,
                                             fore, 
                                             subRect,
                                             strFormat );

                    currentX += DoMeasureText( graphics, font, subRect, visibleText, strFormat );
                    currentCharPos = messageString.Length;
                }
            }

            // draw hint
            if ( !string.IsNullOrEmpty( hintString ) && currentX < rcSubItem.Right )
            {
                // The hint starts where the message ended and is only drawn while some width is
                // left in the cell.
                RectangleF subRect = new RectangleF(currentX, rcSubItem.Top, rcSubItem.Right - currentX, rcSubItem.Height);

                if ( !measureOnly )
                {
                    // choose color for hint
                    Brush hintForegroundColor = bSelected ? this.ContainsFocus ? SystemBrushes.HighlightText
                                                                               : SystemBrushes.InactiveCaptionText
                                                          : Brushes.DarkGray;

                    graphics.DrawString( hintString,
                                         font,
                                         hintForegroundColor,
                                         subRect,
                                         strFormat );
                }

                currentX += this.DoMeasureText( graphics, font, subRect, hintString, strFormat );
            }

            // The result is the distance from the cell's left edge, so a cell starting at x 100
            // that ends drawing at x 340 returns 240.
            return currentX - rcSubItem.Left;
        }

        /// <summary>
        /// Draws the image at its natural size at the top-left corner of the sub-item; a negative
        /// index draws nothing.
        /// </summary>
        private void RenderLogColumnGeneralIcon( PaintEventArgs e,
                                                 Rectangle rcSubItem,
                                                 int iImgIndex,
                                                 bool bSelected ) {
            if ( iImgIndex > -1 )
            {
                e.Graphics.DrawImageUnscaled( listView1.imagesMessageTypes.Images[iImgIndex], rcSubItem );
            }
        }
        #endregion

        #region UI EVENT HANDLERS
        /// <summary>
        /// Runs when the list font changes. It stores the new font height in m_iFontHeight,
        /// disposes the old bookmarkFont, and builds a bold, underlined copy of the new font. It
        /// then queues OnResizeHeaderControl through BeginInvoke, so the header is resized after
        /// the current message is handled rather than inside the font change. Any exception is
        /// reported to the user and leaves whatever state had been reached.
        /// </summary>
        private void ListView_FontChanged( object sender, EventArgs e ) {
            try
            {
                m_iFontHeight = listView1.Font.Height;

                if ( bookmarkFont != null )
                {
                    bookmarkFont.Dispose();
                    bookmarkFont = null;
                }

                // The Font(prototype, style) constructor keeps the family and size of the list
                // font and changes only the style.
                bookmarkFont = new Font( listView1.Font,
                                         FontStyle.Bold | FontStyle.Underline );

                // Setup a delegate so the header height is adjusted after the font change.
                MethodInvoker FixHeaderHeight = new MethodInvoker( OnResizeHeaderControl );
                this.BeginInvoke( FixHeaderHeight );
            }
            catch ( Exception ep )
            {
                ShowStandardException( ep,
                                       "An error occured while changing the font. Some items in the display might show incorrectly." );
            }
        }

        /// <summary>
        /// Sets the header control's height from the current font. When its handle exists, the
        /// height is read from the top of a temporary item's bounds. Otherwise, or when that reads
        /// 0, it falls back to the font height plus IMAGE_USER_CORRUPTMSG. It then fits the
        /// vertical scroll bar between the header and the horizontal scroll bar and redraws each
        /// column's header image.
        /// </summary>
        private void OnResizeHeaderControl() {
            int lvic_desired_height = 0;

            if ( listView1.m_headerCtrl.IsHandleCreated )
            {
                // Measure the header height by adding a temporary item, reading its
                // position and removing it again.
                listView1.m_headerCtrl.Items.Add( "temp" );

                // The first item's top edge lies just below the header, so its Top is the height
                // the header needs.
                lvic_desired_height = listView1.m_headerCtrl.Items[0].Bounds.Top;
                listView1.m_headerCtrl.Items.Clear();

                // Nothing could be measured, fall back to the font height.
                if ( lvic_desired_height == 0 )
                    lvic_desired_height = listView1.Font.Height + IMAGE_USER_CORRUPTMSG;
            }
            else
            {
                // The control is still under construction.
                lvic_desired_height = listView1.Font.Height + IMAGE_USER_CORRUPTMSG;
            }

            listView1.m_headerCtrl.Scrollable = true;
            listView1.m_headerCtrl.Height = lvic_desired_height;
            listView1.m_headerCtrl.Scrollable = false;

            // Adjust the height of vertical scroll bar
            listView1.m_vScroll.Top = listView1.m_headerCtrl.Bottom;
            // A header bottom at 24 and a horizontal scroll bar top at 400 give the vertical bar a
            // height of 376.
            listView1.m_vScroll.Height = listView1.m_hScroll.Top - listView1.m_vScroll.Top;

            // Each header column's sort-direction image is redrawn through
            // Helpers.column_header_bitmap_hack with the header's window handle.
            foreach ( ColumnHeader column in listView1.m_headerCtrl.Columns )
            {
                // Redraw the column sort direction images if reqd.
                Helpers.column_header_bitmap_hack( listView1.m_headerCtrl.Handle,
                                                   column );
            }
        }

        /// <summary>
        /// Sizes one list column to fit its content, and does nothing while columns are being
        /// reconfigured or when no message is visible. The list column index is first mapped to a
        /// column definition. The icon column then gets a fixed 18 pixels, and any other column
        /// gets the widest text among the visible rows plus 12 pixels of padding. The width is
        /// applied to the header column, all items are invalidated so they repaint, and focus
        /// returns to the list.
        /// </summary>
        internal void ListView_OnColumnAutoSize( int columnIndex ) {
            if ( m_bInColumnReconfig )
                return;

            if ( m_firstVisibleMsg == null )
                return;

            int col = -1;
            int indxDef;

            // Resolve LVColumn index to internal ColumnDef index ...
            for ( indxDef = 0; indxDef < m_colInfo.col_definitions().Count; indxDef++ )
            {
                ColumnDef colDef = ( ColumnDef )m_colInfo.col_definitions()[indxDef];
                // Only definitions with m_usedInCurrentLog count as list columns. With definitions
                // [used, unused, used], list column 1 maps to definition 2: the counter reaches 0
                // at definition 0, stays 0 at definition 1 and reaches 1 at definition 2.
                if ( colDef.m_usedInCurrentLog )
                {
                    col++;
                }

                if ( col == columnIndex )
                {
                    break;
                }
            }

            ColumnDef currentCol = ( ColumnDef )m_colInfo.col_definitions()[indxDef];

            // Compute the optimum width for the specified column, and force a resize event.
            int nCurrentWidth = 0;

            // Check to see if the user selected the Icon column.
            if ( currentCol.m_type == 12u )
            {
                // The icon column needs no text measurement, just room for one image.
                nCurrentWidth = 18;
            }
            else
            {
                // Enumeration starts at m_firstVisibleMsg and runs forward through
                // m_LoadedEntries, so the rows measured are the ones now on screen. If the
                // enumerator yields nothing, the width stays 0 and no padding is added.
                IEnumerator<LogMessage> logEnumerator = m_LoadedEntries.GetEnumeratorAt( m_firstVisibleMsg,
                                                                                         FilteredReader.EScanDirection.eScanDirection_Forward );
                if ( logEnumerator.MoveNext() )
                {
                    using ( Graphics gfx = Graphics.FromHwnd( listView1.Handle ) )
                    {
                        // The format mirrors the one RenderLogColumnMessageString draws with, so
                        // widths found here match the painted text.
                        StringFormat sf = ( StringFormat )StringFormat.GenericTypographic.Clone();
                        sf.FormatFlags |= StringFormatFlags.NoWrap;
                        // spaces at end of line are important for logging message display
                        sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        sf.FormatFlags &= ~StringFormatFlags.NoClip;
                        sf.FormatFlags &= ~StringFormatFlags.LineLimit;
                        int i;
                        // Calculate the maximum width of the strings in the first cNumberOfVisibleRows non-filtered
                        // log messages.
                        for ( i = 0; i <= m_iNumberOfVisibleRows; i++ )
                        {
                            // The loop bound includes m_iNumberOfVisibleRows, so up to one more
                            // message than that count is measured (31 for 30 rows), stopping
                            // earlier when the enumerator runs out.
                            LogMessage msg = logEnumerator.Current;
                            string istr = RenderLogColumnText( currentCol, msg );
                            // A 90000-pixel-wide layout rectangle measures each text at its full
                            // length instead of the current cell width.
                            int iWidth = DoMeasureText( gfx,
                                                        listView1.Font,
                                                        new RectangleF( 0.0f, 0.0f, 90000.0f, 100.0f ),
                                                        istr,
                                                        sf );

                            nCurrentWidth = Math.Max( iWidth,
                                                      nCurrentWidth );

                            if ( !logEnumerator.MoveNext() )
                                break;
                        }
                    }

                    // pad output for cell edges ...
                    nCurrentWidth += 12;
                }
            }

            // The width is applied at the list column index, not at the definition index found
            // above.
            listView1.m_headerCtrl.Columns[columnIndex].Width = nCurrentWidth;

            // Invalidating all items makes every cell repaint at the new column width.
            InvalidateAllItems();

            // restore keyboard focus, because this window went away temp.
            listView1.Focus();
        }

        #endregion
    }
}
