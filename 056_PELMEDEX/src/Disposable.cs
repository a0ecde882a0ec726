using System;

namespace PELMEDEX
{
	/// <summary>
	/// Base of a class that holds resources: Dispose runs Dispose(true) once and suppresses the
	/// finalizer; the finalizer runs Dispose(false).
	/// </summary>
	public abstract class Disposable : IDisposable
	{
		private bool _isDisposed;

		~Disposable()
		{
			Dispose(false);
		}

		public bool IsDisposed
		{
			get { return _isDisposed; }
		}

		public void Dispose()
		{
			if (_isDisposed) return;
			Dispose(true);
			_isDisposed = true;
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}
	}
}
