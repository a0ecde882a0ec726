/*
 * Ties a ContextAttributeTracer to a using scope: an explicit Dispose calls release on it once and
 * drops the reference, while finalization alone only marks the object disposed.
 */
using System;
/// <summary>
/// This class is used to create an in-scope context.
/// </summary>
public sealed class ContextAttributeValue : IDisposable
{
    bool disposed;
    ContextAttributeTracer m_contextAttributeTracer;
    public ContextAttributeValue(ContextAttributeTracer tracer)
    {
        m_contextAttributeTracer = tracer;
    }
    /// <summary>
    /// Lets a tracer be written directly where a ContextAttributeValue is expected, such as a using
    /// header.
    /// </summary>
    public static implicit operator ContextAttributeValue(ContextAttributeTracer tracer)
    {
        return new ContextAttributeValue(tracer);
    }
    ~ContextAttributeValue()
    {
        Dispose(false);
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    public void Dispose(bool disposing)
    {
        if (!disposed)
        {
            if (disposing)// Dispose was called explicitly
            {
                m_contextAttributeTracer.release();
                m_contextAttributeTracer = null;
            }
        }
        disposed = true;
    }
}
