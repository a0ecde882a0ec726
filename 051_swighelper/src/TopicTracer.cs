using System;
using System.Diagnostics;

/// <summary>
/// This class defines an aggregation of trace topics.
/// </summary>
public abstract class TopicTracer
{
    /// <summary>
    /// This method provides the derived class with a way to define its tracer topic handle.
    /// The topic handle is what let's Trace_State method instances share a daisy-chained topic handle to avoid
    /// global hash table lookups. Anyone wishing to hold onto this handle must be very certain that there is only one
    /// TraceTopic class instance associated with a single static const string.
    /// </summary>
    /// <returns>Returns an integer referencing the topic for which traces will be emitted.</returns>
    public abstract int get_handle();


    #region General Tracer Methods
    /// <summary>
    /// This function returns a boolean based on whether a trace will be emitted for the topic at hand.
    /// </summary>
    /// <param name="traceLevel">Specifies the priority of the trace for which the user is requesting permission.</param>
    /// <returns>Returns true if a trace at the given priority will result in a trace emitted. False otherwise.</returns>
    public bool should_trace(int traceLevel)
    {
        // get_handle is called on every check, so derived classes should return a cached handle
        // rather than look the topic up each time.
        return I3Trace.should_trace(get_handle(), traceLevel);
    }

    /// <summary>
    /// Traces always by default, other priority levels can be set to always trace. This can be changed via the method override.
    /// </summary>
    /// <param name="format">Variadic method of gathering a print output format.</param>
    /// <param name="data">Variadic method of gathering variables for use in trace print.</param>
    public void always(System.String format, params object[] data)
    {
        // Frame 1 skips this method so that the method, file and line reported belong to the
        // caller.
        StackFrame callStack = new StackFrame(1, true);
        I3Trace.wrap_always(get_handle(),
                            Impl.GetTraceFunctionNameFromStackFrame(callStack),
                            (callStack == null) ? string.Empty : callStack.GetFileName(),
                            (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                            format, data);
    }

    /// <summary>
    /// Overload for wrappers that capture the caller's frame themselves; a null frame sends an
    /// empty file name and line 0.
    /// </summary>
    public void always(StackFrame callStack, System.String format, params object[] data)
    {
        // No should_trace gate here; always traces are passed straight to the native side.
        I3Trace.wrap_always(get_handle(),
                            Impl.GetTraceFunctionNameFromStackFrame(callStack),
                            (callStack == null) ? string.Empty : callStack.GetFileName(),
                            (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                            format, data);
    }
    #endregion General Tracer Methods


    #region Error Methods
    /// <summary>
    /// This should only be in places where the execution and state is so corrupt that the program will not
    /// adequately proceed. A call here indicates a very serious DO NOT CONTINUE type of bug.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="data"></param>
    public void crit_error(System.String format, params object[] data)
    {
        // The handle is read once and reused for both the gate and the trace so both use the same
        // topic.
        int handle = get_handle();
        // The check comes before the StackFrame is built, so disabled levels skip the cost of
        // capturing file and line information.
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_CritError))
        {
            // Frame 1 is the caller of crit_error; adding another wrapper layer would shift this
            // to the wrong method.
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_crit_error(handle,
                                    Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                    (callStack == null) ? string.Empty : callStack.GetFileName(),
                                    (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                    format, data);
        }
    }

    /// <summary>
    /// The caller supplies the frame; a null frame yields a null function name, an empty file name
    /// and line 0.
    /// </summary>
    public void crit_error(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_CritError))
        {
            I3Trace.wrap_crit_error(handle,
                                    Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                    (callStack == null) ? string.Empty : callStack.GetFileName(),
                                    (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                    format, data);
        }
    }

    /// <summary>
    /// This should be used whenever the APIs return results that should not be fine to proceed. A call here
    /// indicates a DO NOT CONTINUE type of bug.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="data"></param>
    public void error(System.String format, params object[] data)
    {
        // Same gating pattern as crit_error, at the Error level.
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               format, data);
        }
    }

    /// <summary>
    /// Overload taking a frame captured by an outer wrapper so that the reported location stays the
    /// original caller.
    /// </summary>
    public void error(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               format, data);
        }
    }

    /// <summary>
    /// The caller picks the level; the gate and the native call both use traceLevel, so the two
    /// stay consistent.
    /// </summary>
    public void error_at_level(int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_error_at_level(handle,
                                        traceLevel,
                                        Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                        (callStack == null) ? string.Empty : callStack.GetFileName(),
                                        (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                        format, data);
        }
    }

    /// <summary>
    /// Variant that combines a supplied frame with a caller-chosen level.
    /// </summary>
    public void error_at_level(StackFrame callStack, int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            I3Trace.wrap_error_at_level(handle,
                                        traceLevel,
                                        Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                        (callStack == null) ? string.Empty : callStack.GetFileName(),
                                        (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                        format, data);
        }
    }

    /// <summary>
    /// Assert traces the error level. The only difference from "error" is that this tracer places and "Assert" prefix in the TraceEvents.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="data"></param>
    public void assert(System.String format, params object[] data)
    {
        // Asserts are gated at the Error level, so they appear exactly when errors do.
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_assert(handle,
                                Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                (callStack == null) ? string.Empty : callStack.GetFileName(),
                                (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                format, data);
        }
    }

    /// <summary>
    /// Supplied-frame assert; it uses the same Error-level gate as the capturing overload.
    /// </summary>
    public void assert(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            I3Trace.wrap_assert(handle,
                                Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                (callStack == null) ? string.Empty : callStack.GetFileName(),
                                (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                format, data);
        }
    }

    /// <summary>
    /// The level is caller-chosen, so an assert can be emitted below Error priority.
    /// </summary>
    public void assert_at_level(int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_assert_at_level(handle,
                                         traceLevel,
                                         Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                         (callStack == null) ? string.Empty : callStack.GetFileName(),
                                         (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                         format, data);
        }
    }

    /// <summary>
    /// Variant that combines a supplied frame with a chosen level for asserts.
    /// </summary>
    public void assert_at_level(StackFrame callStack, int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            I3Trace.wrap_assert_at_level(handle,
                                         traceLevel,
                                         Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                         (callStack == null) ? string.Empty : callStack.GetFileName(),
                                         (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                         format, data);
        }
    }
    #endregion Error Methods


    #region Warning Methods
    /// <summary>
    /// Warning should be used whenever a warning is needed. A warning theoretically has more meaning than a "note".
    /// </summary>
    /// <param name="format"></param>
    /// <param name="data"></param>
    public void warning(System.String format, params object[] data)
    {
        // Warnings are gated at the Warning level before the frame is captured.
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Warning))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_warning(handle,
                                 Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                 (callStack == null) ? string.Empty : callStack.GetFileName(),
                                 (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                 format, data);
        }
    }

    /// <summary>
    /// Supplied-frame warning; null-frame handling is the same as the other overloads.
    /// </summary>
    public void warning(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Warning))
        {
            I3Trace.wrap_warning(handle,
                                 Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                 (callStack == null) ? string.Empty : callStack.GetFileName(),
                                 (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                 format, data);
        }
    }

    /// <summary>
    /// The caller-chosen level controls both the gate and the value passed on to the native side.
    /// </summary>
    public void warning_at_level(int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_warning_at_level(handle,
                                          traceLevel,
                                          Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                          (callStack == null) ? string.Empty : callStack.GetFileName(),
                                          (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                          format, data);
        }
    }

    /// <summary>
    /// Variant that combines a supplied frame with a chosen level for warnings.
    /// </summary>
    public void warning_at_level(StackFrame callStack, int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            I3Trace.wrap_warning_at_level(handle,
                                          traceLevel,
                                          Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                          (callStack == null) ? string.Empty : callStack.GetFileName(),
                                          (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                          format, data);
        }
    }
    #endregion Warning Methods


    #region Status Methods
    /// <summary>
    /// Status can be used where information needs to be forced into an ungated channel such as the application log.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="data"></param>
    public void status(System.String format, params object[] data)
    {
        // Status is still gated by should_trace, so it is emitted only when the Status level is
        // enabled for this topic.
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Status))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_status(handle,
                                Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                (callStack == null) ? string.Empty : callStack.GetFileName(),
                                (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                format, data);
        }
    }

    /// <summary>
    /// Supplied-frame status overload.
    /// </summary>
    public void status(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Status))
        {
            I3Trace.wrap_status(handle,
                                Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                (callStack == null) ? string.Empty : callStack.GetFileName(),
                                (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                format, data);
        }
    }
    #endregion Status Methods


    #region Utility Methods
    /// <summary>
    /// Notes are gated at the Note level before any stack capture.
    /// </summary>
    public void note(System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Note))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_note(handle,
                              Impl.GetTraceFunctionNameFromStackFrame(callStack),
                              (callStack == null) ? string.Empty : callStack.GetFileName(),
                              (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                              format, data);
        }
    }


    /// <summary>
    /// Supplied-frame note overload.
    /// </summary>
    public void note(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Note))
        {
            I3Trace.wrap_note(handle,
                              Impl.GetTraceFunctionNameFromStackFrame(callStack),
                              (callStack == null) ? string.Empty : callStack.GetFileName(),
                              (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                              format, data);
        }
    }


    /// <summary>
    /// The caller-chosen level is used for both the gate and the native note call.
    /// </summary>
    public void note_at_level(int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_note_at_level(handle,
                                       traceLevel,
                                       Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                       (callStack == null) ? string.Empty : callStack.GetFileName(),
                                       (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                       format, data);
        }
    }

    /// <summary>
    /// Variant that combines a supplied frame with a chosen level for notes.
    /// </summary>
    public void note_at_level(StackFrame callStack, int traceLevel, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, traceLevel))
        {
            I3Trace.wrap_note_at_level(handle,
                                       traceLevel,
                                       Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                       (callStack == null) ? string.Empty : callStack.GetFileName(),
                                       (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                       format, data);
        }
    }

    /// <summary>
    /// Verbose traces are gated at the VerboseNote level.
    /// </summary>
    public void verbose(System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_VerboseNote))
        {
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_verbose(handle,
                                 Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                 (callStack == null) ? string.Empty : callStack.GetFileName(),
                                 (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                 format, data);
        }
    }

    /// <summary>
    /// Supplied-frame verbose overload.
    /// </summary>
    public void verbose(StackFrame callStack, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_VerboseNote))
        {
            I3Trace.wrap_verbose(handle,
                                 Impl.GetTraceFunctionNameFromStackFrame(callStack),
                                 (callStack == null) ? string.Empty : callStack.GetFileName(),
                                 (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                                 format, data);
        }
    }

    /// <summary>
    /// Exceptions are traced at the Error level. Building the message walks inner exceptions and
    /// the stack, so this work happens only after the gate passes.
    /// </summary>
    public void exception(System.Exception exception)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            // The expanded exception text is the only data item and is rendered through "{0}".
            object[] tracingVariables = new object[] { Impl.GetExceptionMessage(exception) };
            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               "{0}", tracingVariables);
        }
    }

    /// <summary>
    /// Supplied-frame variant; the stack text inside the message still comes from
    /// GetExceptionMessage's own capture, not from callStack.
    /// </summary>
    public void exception(StackFrame callStack, System.Exception exception)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            object[] tracingVariables = new object[] { Impl.GetExceptionMessage(exception) };
            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               "{0}", tracingVariables);
        }
    }

    /// <summary>
    /// The exception text is appended after the caller's arguments, so the format can refer to it
    /// by the next index; for example, with two data items it is {2}.
    /// </summary>
    public void exception(System.Exception exception, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            // Array.Resize copies into a new array, so the caller's array is left unchanged. A
            // null data array throws here.
            System.Array.Resize(ref data, data.Length + 1);
            data[data.Length - 1] = Impl.GetExceptionMessage(exception);

            StackFrame callStack = new StackFrame(1, true);
            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               format, data);
        }
    }

    /// <summary>
    /// Supplied-frame form of the appended-exception overload; it uses the same index rule for the
    /// extra argument.
    /// </summary>
    public void exception(StackFrame callStack, System.Exception exception, System.String format, params object[] data)
    {
        int handle = get_handle();
        if (I3Trace.should_trace(handle, I3Trace.TraceLevel_Error))
        {
            System.Array.Resize(ref data, data.Length + 1);
            data[data.Length - 1] = Impl.GetExceptionMessage(exception);

            I3Trace.wrap_error(handle,
                               Impl.GetTraceFunctionNameFromStackFrame(callStack),
                               (callStack == null) ? string.Empty : callStack.GetFileName(),
                               (callStack == null) ? 0 : callStack.GetFileLineNumber(),
                               format, data);
        }
    }
    #endregion Utility Methods


    #region Uninteresting methods
    /// <summary>
    /// This scope method emits a debug debugging message before and after the scope. The debugging messages
    /// contains the line number if defined, the function of the scope and an indication of the amount of time
    /// consumed by the scope. It is thusly useful for debugging performance.
    /// </summary>
    /// <returns>Returns a ScopeTrace class instance that will collect time statistics.</returns>
    public ScopeTrace scope()
    {
        // The ScopeTrace receives only the handle; the gate and timing are left to ScopeTrace.
        return new ScopeTrace(get_handle());
    }

    /// <summary>
    /// This scope method emits a debug debugging message before and after the scope. The debugging messages
    /// contains the line number if defined, the function of the scope and an indication of the amount of time
    /// consumed by the scope. It is thusly useful for debugging performance.
    /// The gathered variables are used for an output format created the tracing statistics at the end of the scope.
    /// </summary>
    /// <param name="format">Variadic method of gathering a print output format.</param>
    /// <param name="data">Variadic method of gathering variables for use in trace print.</param>
    /// <returns>Returns a ScopeTrace class instance that will collect time statistics.</returns>
    public ScopeTrace scope(System.String format, params object[] data)
    {
        return new ScopeTrace(get_handle(), format, data);
    }

    /// <summary>
    /// This scope method emits a debug debugging message before and after the scope. The debugging messages
    /// contains the line number if defined, the function of the scope and an indication of the amount of time
    /// consumed by the scope. It is thusly useful for debugging performance.
    /// The gathered variables are used for an output format created the tracing statistics at the end of the scope.
    /// </summary>
    /// <param name="traceLevel">Specifies the priority of the trace for which the user is requesting permission.</param>
    /// <param name="format">Variadic method of gathering a print output format.</param>
    /// <param name="data">Variadic method of gathering variables for use in trace print.</param>
    /// <returns>Returns a ScopeTrace class instance that will collect time statistics.</returns>
    public ScopeTrace scope(int traceLevel, System.String format, params object[] data)
    {
        // The level is passed through so the scope's entry and exit traces can be gated below the
        // default.
        return new ScopeTrace(get_handle(), traceLevel, format, data);
    }

    /// <summary>The note level, for <see cref="scope(int, string, object[])"/>.</summary>
    public int TraceLevel_Note { get { return I3Trace.TraceLevel_Note; } }
    #endregion Uninteresting methods
}
