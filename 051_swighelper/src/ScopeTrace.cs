/*
 * Traces entry into and exit from a code scope. A constructor checks once whether the topic handle
 * is enabled at the chosen level; if it is, it records the calling function, file and line and
 * reports entry through I3Trace.wrap_enter_scope. An explicit Dispose, usually at the end of a
 * using block, reports exit through wrap_exit_scope with the same stored values, so both messages
 * carry the entry location and arguments. The check is not repeated on exit, so a scope that
 * started untraced stays untraced even if the level changes meanwhile.
 */
using System;
using System.Diagnostics;

/// <summary>
/// This class is used to print a message at the beginning and end of 
/// each function
/// </summary>
public sealed class ScopeTrace : IDisposable
{
    bool m_disposed;
    string m_funcName = string.Empty;
    string m_filename = string.Empty;
    int m_topicHdl;
    int m_traceLevel;
    int m_lineNumber;
    string m_format;
    Object[] m_data;
    /// <summary>
    /// Result of the single should_trace call made in a constructor; Dispose relies on it so that
    /// exit is written only when entry was.
    /// </summary>
    bool m_shouldTrace;

    public ScopeTrace(int hdl)
    {
        m_topicHdl = hdl;
        // Without a level argument, scopes are traced at TraceLevel_VerboseNote with an empty
        // format and no arguments.
        m_traceLevel = I3Trace.TraceLevel_VerboseNote;
        m_format = string.Empty;
        m_data = new Object[0];
        m_shouldTrace = false;

        m_shouldTrace = I3Trace.should_trace(m_topicHdl, m_traceLevel);

        if (m_shouldTrace)
        {
            // Frame index 2 skips the constructor and the method that created this object, so the
            // recorded location is the frame above that; file name and line come back as null and
            // 0 without debug symbols.
            StackFrame callStack = new StackFrame(2, true);
            m_funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            m_filename = callStack.GetFileName();
            m_lineNumber = callStack.GetFileLineNumber();

            I3Trace.wrap_enter_scope(m_topicHdl,
                m_traceLevel,
                m_funcName,
                m_filename,
                m_lineNumber,
                m_format,
                m_data);
        }
    }

    public ScopeTrace(int hdl, string format, params Object[] data)
    {
        m_topicHdl = hdl;
        m_traceLevel = I3Trace.TraceLevel_VerboseNote;
        m_format = format;
        // The array is kept by reference and passed again on exit, so changes the caller makes to
        // an array it passed explicitly will show in the exit message.
        m_data = data;
        m_shouldTrace = false;

        m_shouldTrace = I3Trace.should_trace(m_topicHdl, m_traceLevel);

        if (m_shouldTrace)
        {
            StackFrame callStack = new StackFrame(2, true);
            m_funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            m_filename = callStack.GetFileName();
            m_lineNumber = callStack.GetFileLineNumber();

            I3Trace.wrap_enter_scope(m_topicHdl,
                m_traceLevel,
                m_funcName,
                m_filename,
                m_lineNumber,
                m_format,
                m_data);
        }
    }

    public ScopeTrace(int hdl, int traceLevel, string format, params Object[] data)
    {
        m_topicHdl = hdl;
        m_traceLevel = traceLevel;
        m_format = format;
        m_data = data;
        m_shouldTrace = false;

        m_shouldTrace = I3Trace.should_trace(m_topicHdl, m_traceLevel);

        if (m_shouldTrace)
        {
            StackFrame callStack = new StackFrame(2, true);
            m_funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            m_filename = callStack.GetFileName();
            m_lineNumber = callStack.GetFileLineNumber();

            I3Trace.wrap_enter_scope(m_topicHdl,
                m_traceLevel,
                m_funcName,
                m_filename,
                m_lineNumber,
                m_format,
                m_data);
        }
    }

    ~ScopeTrace()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only an explicit Dispose writes the exit message; the finalizer path just marks the object
    /// disposed, and a second Dispose writes nothing more.
    /// </summary>
    public void Dispose(bool disposing)
    {
        if (!m_disposed)
        {
            if (disposing) // Dispose was called explicitly
            {
                if (m_shouldTrace)
                {
                    I3Trace.wrap_exit_scope(m_topicHdl,
                        m_traceLevel,
                        m_funcName,
                        m_filename,
                        m_lineNumber,
                        m_format,
                        m_data);
                }
            }
        }

        m_disposed = true;
    }
}
