/*
 * Gives every trace call of a topic tracer a shared boost: each public method adds the subclass's
 * boost to a fixed or caller-given level and clamps the sum. It then asks I3Trace.should_trace,
 * with the handle from the inherited get_handle, whether that level is enabled. Only if it is does
 * the method gather the calling function name, file and line and pass them, with the format and
 * arguments, to one of the I3Trace wrap_ writers. Each kind of message comes in two forms: one
 * captures its immediate caller's frame itself, and the other takes a StackFrame from the caller.
 * The class keeps no fields, so get_boost_level is read afresh on every call.
 */
using System;
using System.Diagnostics;

public abstract class BoostedTopicTracer : TopicTracer
{
    /// <summary>
    /// Combined with each message level as boost plus level, so a larger boost raises the
    /// effective level of every message from this tracer by the same amount.
    /// </summary>
    public abstract int get_boost_level();

    /// <summary>
    /// Returns the boost plus the message level, clamped to the range -1 to 100. With boost 50 and
    /// level 20 the result is 70. With boost -70 and level 10 it would be -60 and becomes -1. With
    /// boost 150 and level 10 it would be 160 and becomes 100.
    /// </summary>
    private int get_boosted_level(int level)
    {
        int boosted = get_boost_level() + level;
        if (boosted < -1)
            return -1;
        else if (boosted > 100)
            return 100;
        else return boosted;
    }

    /// <summary>
    /// Uses TraceLevel_MinLevel as the base level and writes through wrap_note_at_level; with a
    /// boost of 0 the level passed on is that minimum unchanged.
    /// </summary>
    public void always(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        // The boost is applied before the should_trace check, so a positive boost can let through
        // a message that its unboosted level would not, and the boosted value, not the base level,
        // is what gets written.
        int level = this.get_boosted_level(I3Trace.TraceLevel_MinLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            // Frame index 1 skips this method's own frame and points at its caller, and true asks
            // for file and line information, which come back as null and 0 when no debug symbols
            // are available. The frame is built only after should_trace passes, so filtered
            // messages skip the stack walk.
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Same as the other always overload, but it uses the given frame instead of capturing one, so
    /// a helper that wraps this call can pass its own caller's frame and keep that location in the
    /// trace.
    /// </summary>
    public void always(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_MinLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Base level is TraceLevel_CritError and output goes through wrap_error_at_level, the same
    /// writer error uses, so the two differ only in the level they start from.
    /// </summary>
    public void crit_error(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_CritError);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of crit_error; the level and writer are the same, only the source
    /// of the location differs.
    /// </summary>
    public void crit_error(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_CritError);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Reports at the TraceLevel_Error base level through wrap_error_at_level, capturing the
    /// caller's frame as the location.
    /// </summary>
    public void error(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);

        }
    }

    /// <summary>
    /// Caller-supplied frame form of error, for wrappers that want the location of a frame further
    /// up.
    /// </summary>
    public void error(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// The caller picks the base level, which is boosted and clamped like the fixed ones: with
    /// boost 50, a traceLevel of 80 gives 130 and is clamped to 100.
    /// </summary>
    public void error_at_level(int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of error_at_level; traceLevel is boosted and clamped before the
    /// should_trace check just the same.
    /// </summary>
    public void error_at_level(StackFrame callStack, int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Takes no condition to test: the caller decides when to call it, and it reports at the same
    /// Error base level as error but through wrap_assert_at_level.
    /// </summary>
    public void assert(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_assert_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of assert, with the same Error base level and assert writer.
    /// </summary>
    public void assert(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_assert_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Like assert but with a caller-chosen base level, boosted and clamped the same way before the
    /// should_trace check.
    /// </summary>
    public void assert_at_level(int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_assert_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of assert_at_level.
    /// </summary>
    public void assert_at_level(StackFrame callStack, int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_assert_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Reports at the TraceLevel_Warning base level through wrap_warning_at_level.
    /// </summary>
    public void warning(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Warning);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_warning_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of warning.
    /// </summary>
    public void warning(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Warning);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_warning_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Warning writer with a caller-chosen base level, boosted and clamped before the check.
    /// </summary>
    public void warning_at_level(int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_warning_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of warning_at_level.
    /// </summary>
    public void warning_at_level(StackFrame callStack, int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_warning_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Status messages go through wrap_note_at_level, the same writer as note, always and verbose,
    /// so they differ from those only by their base level, here TraceLevel_Status.
    /// </summary>
    public void status(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Status);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of status.
    /// </summary>
    public void status(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Status);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Reports at the TraceLevel_Note base level through wrap_note_at_level.
    /// </summary>
    public void note(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Note);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of note.
    /// </summary>
    public void note(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Note);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Note writer with a caller-chosen base level; with boost 0 and traceLevel -5 the sum is
    /// clamped up to -1.
    /// </summary>
    public void note_at_level(int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of note_at_level.
    /// </summary>
    public void note_at_level(StackFrame callStack, int traceLevel, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(traceLevel);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Reports at the TraceLevel_VerboseNote base level through the note writer.
    /// </summary>
    public void verbose(string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_VerboseNote);
        if (I3Trace.should_trace(hdl, level))
        {
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of verbose.
    /// </summary>
    public void verbose(StackFrame callStack, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_VerboseNote);
        if (I3Trace.should_trace(hdl, level))
        {
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_note_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Reports at the Error base level with an empty format and the text from
    /// Impl.GetExceptionMessage as the only data element, so that text travels as an argument
    /// rather than as the format.
    /// </summary>
    public void exception(Exception exception)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            // The exception text is fetched only after should_trace passes, so a disabled topic
            // does no work on the exception.
            Object[] data = { Impl.GetExceptionMessage(exception) };
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, string.Empty, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of the exception-only overload; the empty format and the single
    /// data element are the same.
    /// </summary>
    public void exception(StackFrame callStack, Exception exception)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            Object[] data = { Impl.GetExceptionMessage(exception) };
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, string.Empty, data);
        }
    }

    /// <summary>
    /// Adds the exception text as one extra argument after the caller's own, so the format can
    /// refer to it alongside them.
    /// </summary>
    public void exception(Exception exception, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            // Array.Resize allocates a new array one element longer, copies the arguments and
            // rebinds the local data, so the caller's params array is left unchanged. With two
            // arguments, data grows to three and the exception text sits at index 2, after every
            // argument the format already uses.
            Array.Resize(ref data, data.Length + 1);
            data[data.Length - 1] = Impl.GetExceptionMessage(exception);
            StackFrame callStack = new StackFrame(1, true);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }

    /// <summary>
    /// Caller-supplied frame form of the preceding overload, appending the exception text the same
    /// way.
    /// </summary>
    public void exception(StackFrame callStack, Exception exception, string format, params Object[] data)
    {
        int hdl = this.get_handle();
        int level = this.get_boosted_level(I3Trace.TraceLevel_Error);
        if (I3Trace.should_trace(hdl, level))
        {
            Array.Resize(ref data, data.Length + 1);
            data[data.Length - 1] = Impl.GetExceptionMessage(exception);
            string funcName = Impl.GetTraceFunctionNameFromStackFrame(callStack);
            string filename = (callStack != null ? callStack.GetFileName() : string.Empty);
            int lineNumber = (callStack != null ? callStack.GetFileLineNumber() : 0);

            I3Trace.wrap_error_at_level(hdl, level, funcName, filename, lineNumber, format, data);
        }
    }
}
