/*
 * Keeps at most one open form per key for one session, with the key-to-form map held in a
 * SessionTracker that the create, register, show and close paths share. ShowForm looks up the key,
 * has DoCreateForm build a form on the UI thread if none exists, registers it and posts a show.
 * CloseForm and the FormClosed handler remove the entry and detach the handler. Every tracker
 * access happens under its SyncLock, while creating, showing and closing go through
 * UISyncContextResolver.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Forms.Runtime;

namespace PELMEDEX.ThinClient.ProcessAutomation
{
	public abstract class FormSingleInstanceControllerBase<TKey, TForm> : IDisposable
		where TForm : Form
	{
		#region Private Fields

		private readonly Session _session;
		/// <summary>
		/// Set to null by Dispose, so a repeated Dispose skips unregistering.
		/// </summary>
		private SessionTracker<TKey, TForm> _sessionTracker;

		#endregion

		#region Constructor and Destructor

		protected FormSingleInstanceControllerBase(Session session, bool autoUnregisterSession)
		{
			if (session == null)
			{
				var ex = new ArgumentNullException("session");
				throw ex;
			}

			_session = session;
			_sessionTracker = new SessionTracker<TKey, TForm>(true);
			_sessionTracker.SessionAutoUnregistered += SessionTracker_SessionAutoUnregistered;
		}

		~FormSingleInstanceControllerBase()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Called with true from Dispose, which also suppresses finalization, and with false from
		/// the finalizer. Both paths unregister the session from the tracker.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				GC.SuppressFinalize(this);
			}

			if (_sessionTracker != null)
			{
				_sessionTracker.Unregister(_session);
				_sessionTracker = null;
			}
		}

		#endregion

		#region Protected Functions

		protected abstract TForm DoCreateForm(TKey key);

		/// <summary>
		/// Closes each form in the given map by posting Close. The entries are not removed here, so
		/// each form's FormClosed handler stays attached and still fires when it closes.
		/// </summary>
		protected virtual void DoSessionAutoUnregistered(Dictionary<TKey, TForm> dictionary)
		{
			foreach (KeyValuePair<TKey, TForm> kvp in dictionary)
			{
				CallCloseForm(kvp.Value);
			}
		}

		#endregion

		#region Private Functions

		private void AddForm(TKey key, TForm form)
		{
			if (form == null)
			{
				var ex = new ArgumentNullException("form");
				throw ex;
			}

			// ShowForm already holds this lock when it calls here, and C# locks are re-entrant for
			// the same thread, so this does not deadlock.
			lock (_sessionTracker.SyncLock)
			{
				_sessionTracker.Register(_session, key, form);
				form.FormClosed += Form_FormClosed;
			}
		}

		private TForm RemoveForm(TKey key)
		{
			TForm form = null;

			lock (_sessionTracker.SyncLock)
			{
				form = _sessionTracker.GetInstance(_session, key);
				if (form != null)
				{
					// Detaching the handler before unregistering means a later close of this form
					// does not call back into RemoveForm.
					form.FormClosed -= Form_FormClosed;
					_sessionTracker.Unregister(_session, key);
				}
			}

			return form;
		}

		#endregion

		#region Public Functions

		public TForm ShowForm(TKey key)
		{
			// When the overridable check returns false, ShowForm returns null without creating or
			// showing anything.
			if (!CheckCanShowForm(key))
			{
				return null;
			}

			TForm form = null;

			// Creation runs outside the lock; if two callers create a form for the same key, only
			// the first one registered is kept and the other is closed.
			lock (_sessionTracker.SyncLock)
			{
				form = _sessionTracker.GetInstance(_session, key);
			}
			if (form == null)
			{
				TForm created = CallCreateForm(key);
				if (created != null)
				{
					lock (_sessionTracker.SyncLock)
					{
						form = _sessionTracker.GetInstance(_session, key);
						if (form == null)
						{
							form = created;
							AddForm(key, form);
						}
					}
					if (form != created)
					{
						CallCloseForm(created);
					}
				}
			}

			if (form != null)
			{
				CallShowForm(form);
			}
			return form;
		}

		protected virtual bool CheckCanShowForm(TKey key)
		{
			return true;
		}

		private TForm CallCreateForm(TKey key)
		{
			TForm form = null;

			// Send blocks until the form exists, so this thread waits for the UI thread; the
			// caller must not hold the tracker lock here.
			UISyncContextResolver.Send(delegate
			                           	{
			                           		try
			                           		{
			                           			form = DoCreateForm(key);
			                           		}
			                           		catch (Exception ex)
			                           		{
			                           			// Any exception from DoCreateForm is wrapped with
			                           			// this message and rethrown inside the UI delegate.
			                           			var exception = new Exception("An exception occurred while calling DoCreateForm().",
			                           			                              ex);
			                           			throw exception;
			                           		}
			                           	}, null, false);

			return form;
		}

		private void CallShowForm(TForm form)
		{
			UISyncContextResolver.Post(delegate
			                           	{
			                           		try
			                           		{
			                           			// A form that is already visible only gets focus. A
			                           			// hidden one is shown with
			                           			// ScripterServices.CurrentPrimeForm as its owner.
			                           			if (form.Visible)
			                           			{
			                           				form.Focus();
			                           			}
			                           			else
			                           			{
			                           				form.Show(ScripterServices.CurrentPrimeForm);
			                           			}
			                           		}
			                           		catch (Exception ex)
			                           		{
			                           			var exception = new Exception("An exception occurred while calling DoShowForm().",
			                           			                              ex);
			                           			throw exception;
			                           		}
			                           	}, null);
		}

		public void CloseForm(TKey key)
		{
			// Removing first detaches Form_FormClosed, so the posted Close does not trigger a
			// second removal.
			TForm form = RemoveForm(key);
			if (form != null)
			{
				CallCloseForm(form);
			}
		}

		private void CallCloseForm(TForm form)
		{
			try
			{
				UISyncContextResolver.Post(delegate { form.Close(); }, null);
			}
			catch (Exception ex)
			{
				var exception = new Exception("An exception occurred while calling DoCloseForm().", ex);
				throw exception;
			}
		}

		#endregion

		#region Private Events

		private void Form_FormClosed(object sender, FormClosedEventArgs e)
		{
			var form = sender as TForm;
			TKey key = _sessionTracker.GetKeyForValue(_session, form);
			// default(TKey) counts as no match, so a form whose key is the default value, such as
			// 0 for an int key, is not removed here.
			if (!Equals(key, default(TKey)))
			{
				RemoveForm(key);
			}
		}

		private void SessionTracker_SessionAutoUnregistered(object sender, SessionAutoUnregisteredEventArgs<TKey, TForm> e)
		{
			DoSessionAutoUnregistered(e.Objects);
		}

		#endregion
	}
}
