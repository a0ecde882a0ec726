/*
 * Turns exceptions and stack frames into readable text for the tracer methods. GetExceptionMessage
 * writes the top exception and up to three inner ones through AppendExceptionDescription. It then
 * appends the current call path, which StackTraceToString formats frame by frame.
 * GetTraceFunctionNameFromStackFrame reduces a single frame to a "Type.Method" label. All members
 * are static and keep no state between calls.
 */
using System.Text;
using System.Reflection;
using System.Diagnostics;

internal sealed class Impl
{
    internal static string GetExceptionMessage(System.Exception exception)
    {
        StringBuilder sb = new StringBuilder();
        AppendExceptionDescription(sb, exception, "Top Exception");

        // Display information about up to 3 levels of inner exceptions
        int level = 1;
        System.Exception inner = exception.InnerException;
        // Levels 1 to 3 are described, so a chain of five nested exceptions shows the top one plus
        // the first three inner ones, labelled Inner Exception 1 to 3.
        while (level < 4 && inner != null)
        {
            AppendExceptionDescription(sb, inner, "Inner Exception " + level.ToString());
            inner = inner.InnerException;
            ++level;
        }

        // Find out where we are and display a stack trace to that point.
        var stackTrace = new StackTrace(2, true);  // skip back two frames
        sb.AppendFormat("{0}{0}StackTrace:{1}", System.Environment.NewLine,
                     StackTraceToString(stackTrace, 0, stackTrace.FrameCount - 1));

        return sb.ToString();
    }


    internal static void AppendExceptionDescription(StringBuilder p_sb, System.Exception exception, string exceptionID)
    {
        p_sb.AppendFormat("{3}{4}{3}Type={0}{3}Source={1}{3}Message={2}{3}",
                       exception.GetType().ToString(),
                       exception.Source,
                       exception.Message,
                       System.Environment.NewLine,
                       exceptionID);
        // An exception that was never thrown has no stack trace, so this block is left out for it.
        if (exception.StackTrace != null && exception.StackTrace.Length > 0)
        {
            p_sb.AppendFormat("StackTrace:{0}{1}{0}",
                            System.Environment.NewLine,
                            exception.StackTrace);
        }
    }


    internal static string StackTraceToString(StackTrace p_Trace, int p_StartFrameIdx, int p_EndFrameIdx)
    {
        var sb = new StringBuilder(512);
        // The end index is inclusive; with no frames, FrameCount - 1 is -1, the loop never runs
        // and only the closing line break is returned.
        for (int idx = p_StartFrameIdx; idx <= p_EndFrameIdx; idx++)
        {
            StackFrame frame = p_Trace.GetFrame(idx);
            MethodBase mc = frame.GetMethod();
            sb.Append("\r\n    at ");
            sb.Append((mc.ReflectedType == null) ? string.Empty : mc.ReflectedType.Name);
            sb.Append(".");
            sb.Append((mc.Name == null) ? string.Empty : mc.Name);
            sb.Append("(");
            ParameterInfo[] parameters = mc.GetParameters();
            for (int j = 0; j < parameters.Length; j++)
            {
                ParameterInfo p = parameters[j];
                if (j > 0) sb.Append(", ");
                sb.Append(p.ParameterType.Name);
                sb.Append(" ");
                sb.Append(p.Name);
            }
            sb.Append(")  ");
            sb.Append(frame.GetFileName());
            int lineNum = frame.GetFileLineNumber();
            // A line number of 0 means none is available, so the number in parentheses is dropped.
            if (lineNum > 0)
            {
                sb.Append("(");
                sb.Append(lineNum.ToString());
                sb.Append(")");
            }
        }
        sb.Append("\r\n");
        return sb.ToString();
    }

    internal static string GetTraceFunctionNameFromStackFrame(StackFrame stackLocation)
    {
        if (stackLocation == null)
        {
            return null;
        }
        MethodBase mb = stackLocation.GetMethod();
        if (mb == null)
        {
            return null;
        }
        System.Type declType = mb.DeclaringType;
        // Without a declaring type only the method name is returned; otherwise the result looks
        // like "Impl.GetExceptionMessage".
        if (declType == null)
        {
            return mb.Name;
        }
        return (declType.Name + "." + mb.Name);
    }
}
