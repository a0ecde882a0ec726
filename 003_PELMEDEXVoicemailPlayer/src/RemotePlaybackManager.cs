namespace PELMEDEX.Voicemail.Player
{
	using System;
	using System.Collections.Specialized;
	using System.IO;
	using System.Text.RegularExpressions;

	using PELMEDEX.IceLib;
	using PELMEDEX.IceLib.Connection;
	using PELMEDEX.IceLib.Interactions;


	/// <summary>
	/// RemotePlaybackManager class implements player functionality using remote audio attributes on a SIC interaction.
	/// </summary>
	public class RemotePlaybackManager
	{
		public RemotePlaybackManager()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            _uploadAsyncDelegate = new UploadAsyncDelegate(UploadAsync);
		            _makeConnectionAsyncDelegate = new MakeConnectionAsyncDelegate(MakeConnectionAsync);
		            _playAsyncDelegate = new PlayAsyncDelegate(PlayAsync);

		            _FileMap = new NameValueCollection();
		            _CurrentLocalFile = string.Empty;
		            // The session must already exist, because the upload helper is bound to it
		            // here; any failure is traced and rethrown.
		            _RemoteFile = new RemoteFileHelper(SessionManager.Instance.Session);
		            _RemoteFile.UploadProgressChanged += OnRemoteFileHelperUploadProgressChanged;
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e);
		            throw;
		        }
		    }
		}

		/// <summary>
		/// Set the current filename that playback manager will use.
		/// </summary>
		public string CurrentFile
		{
			get
			{
				return _CurrentLocalFile;
			}
			set
			{
				_CurrentLocalFile = value;
			}
		}

		/// <summary>
		/// Returns true if playback is currently playing.
		/// </summary>
		public bool Playing
		{
			get
			{
				return _Playing;
			}
		}

		/// <summary>
		/// Read-only property that returns the device the current interaction is using for audio play back (Speakers/Phone)
		/// </summary>
		public PlaybackDevice CurrentInteractionDeviceType
		{
			get
			{
				return _CurrentInteractionDeviceType;
			}
		}

		#region Events

		/// <summary>Asynchronous upload is complete.</summary>
		public event EventHandler Uploaded;

		/// <summary>Playback has started.</summary>
		public event EventHandler PlaybackStarted;

		/// <summary>Playback was stopped (or finished).</summary>
		public event EventHandler PlaybackStopped;

		/// <summary>Upload progress has changed.</summary>
		public event EventHandler<TransferProgressChangedEventArgs> UploadProgressChanged;
		#endregion

		/// <summary>Clears the specified filename from the local cache.</summary>
		public void ClearFileFromCache(string fileName)
		{
			// Removing the mapping forces the next BeginUpload for this path to upload a fresh
			// server copy.
			string serverFileName = _FileMap[fileName];
			if (serverFileName != null && serverFileName.Length > 0)
			{
				_FileMap.Remove(fileName);
			}
		}


		/// <summary>Cancels the current upload, if any.</summary>
		public void CancelUpload()
		{
			// Nothing is cancelled unless the current file already has a server name in the map.
			string serverFileName = _FileMap[_CurrentLocalFile];
			if (serverFileName != null && serverFileName.Length > 0)
			{
				_RemoteFile.CancelUpload(serverFileName);
			}
		}

		/// <summary>
		/// Begins the uploading of the current file so that it can be play back.
		/// </summary>
		/// <param name="callback">Async upload callback</param>
		/// <param name="state">Async upload state</param>
		/// <returns>Async result</returns>
		public IAsyncResult BeginUpload(AsyncCallback callback, object state)
		{
			return _uploadAsyncDelegate.BeginInvoke(callback, state);
		}

		/// <summary>
		/// Runs on a thread pool thread through BeginInvoke; returns true when the file is uploaded
		/// or already cached, and raises Uploaded only after a new upload.
		/// </summary>
		private bool UploadAsync()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        bool ret = false;
		        try
		        {
		            if (_CurrentLocalFile.Length > 0 && File.Exists(_CurrentLocalFile))
		            {
		                TraceTopics.VoicemailPlayer.note("_CurrentLocalFile={}", _CurrentLocalFile);
		                // The file map caches local path to server file name, so a file that is
		                // already mapped is uploaded only once until ClearFileFromCache or a
		                // failure removes it.
		                if (_FileMap[_CurrentLocalFile] == null || _FileMap[_CurrentLocalFile].Length == 0)
		                {
		                    string remoteFile = RemoteFileHelper.NewRemoteFileName(ServerFileType.ClientQueueAudioFile);
		                    // The mapping is stored before the upload so that CancelUpload, called
		                    // from another thread, can find the server name while the transfer
		                    // runs.
		                    _FileMap[_CurrentLocalFile] = remoteFile;
		                    TraceTopics.VoicemailPlayer.note("Uploading {} to {}", _CurrentLocalFile, remoteFile);
		                    ret = _RemoteFile.UploadFile(_CurrentLocalFile, remoteFile, true);

		                    if (ret)
		                    {
		                        OnUploaded();
		                    }
		                    else
		                    {
		                        // Upload failed - remove this file from the file map, and say with a false return.
		                        _FileMap.Remove(_CurrentLocalFile);
		                        // A failed upload also reports playback stopped, so listeners
		                        // waiting to play are released.
		                        _Playing = false;
		                        OnPlaybackStopped();
		                    }
		                }
		                else
		                {
		                    TraceTopics.VoicemailPlayer.note("Current file has been uploaded, skipping");
		                    ret = true;
		                }
		            }
		            else
		            {
		                // A missing or unset file returns false without raising any event.
		                TraceTopics.VoicemailPlayer.warning("CurrentLocalFile isn't set, or doesn't exist: {}", _CurrentLocalFile);
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.note("Error during upload, removing file from remote file map: {}", e.Message);
		            _FileMap.Remove(_CurrentLocalFile);
		            // "throw e" resets the stack trace; the mapping was already removed, so the
		            // next BeginUpload retries from scratch.
		            throw e;
		        }

		        return ret;
		    }
		}


		/// <summary>
		/// Ends the uploading of the current file so that it can be play back.
		/// </summary>
		/// <param name="result">Async result</param>
		/// <returns>true if the upload succeeded, responsibility of caller to check this value.</returns>
		public bool EndUpload(IAsyncResult result)
		{
			return _uploadAsyncDelegate.EndInvoke(result);
		}


		/// <summary>
		/// Begins the process of making a station connection over which to playback audio.
		/// </summary>
		/// <param name="device">The type of device to playback audio on.</param>
		/// <param name="target">The target device for the playback.  Applies to Remote Telephone and Telephone Handset.</param>
		/// <param name="callback">Async make connection callback</param>
		/// <param name="state">Async make connection state</param>
		/// <returns>Async result</returns>
		public IAsyncResult BeginMakeConnection(PlaybackDevice device, string target, AsyncCallback callback, object state)
		{
			return _makeConnectionAsyncDelegate.BeginInvoke(device, target, callback, state);
		}

		/// <summary>
		/// Returns the interaction to play on, reusing the current one when its tag matches,
		/// otherwise a connected one from the user's interactions, otherwise a newly dialed one.
		/// </summary>
		private Interaction MakeConnectionAsync(PlaybackDevice device, string target)
		{
		    using(ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
                TraceTopics.VoicemailPlayer.note("device={}, target={}", device.ToString(), target);

                if (_CurrentInteraction != null)
                {
                    // See if we need to dump our current interaction
                    string attributeValue = CreateInteractionAttributeValue(device, target);
                    string currentAttributeValue = _CurrentInteraction.GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME);

                    // Reuse is only considered when both tags are non-empty; if either is empty,
                    // the current interaction is neither reused nor cleaned up here and is simply
                    // replaced by the search below.
                    if (attributeValue.Length > 0 && currentAttributeValue.Length > 0)
                    {
                        // Tags are compared without regard to case, the same way
                        // FindExistingInteraction compares them, so an interaction is found and
                        // reused consistently.
                        if (currentAttributeValue.Equals(attributeValue, StringComparison.OrdinalIgnoreCase))
                        {
                            // Same interaction as we already have...

                            TraceTopics.VoicemailPlayer.verbose("We already have the interaction we want {}, so clearing audio and returning it", currentAttributeValue);

                            // The matching call is reused, but any audio still playing on it is
                            // stopped first so the new play does not overlap it.
                            ClearAudioPlayback();
                            return _CurrentInteraction;
                        }
                        else
                        {
                            TraceTopics.VoicemailPlayer.verbose("We don't want this interaction {} : {} (it doesn't match this one {}), so cleaning it up", currentAttributeValue, _CurrentInteraction.InteractionId, attributeValue);

                            // This interaction isn't the same as the one we need, so dump it.
                            CleanUpCurrentInteraction();
                        }
                    }
                }

                // Searching the user's interactions first lets an already connected call with the
                // same tag be adopted instead of dialing again; the search returns null on any
                // error.
                _CurrentInteraction = FindExistingInteraction(device, target);

                if (_CurrentInteraction == null)
                {
                    TraceTopics.VoicemailPlayer.note("_CurrentInteraction was null, so creating a new interaction");

                    switch (device)
                    {
                        case PlaybackDevice.RemoteTelephone:
                            _CurrentInteraction = SessionManager.Instance.InteractionsManager.MakeRemoteNumberConnection(target);
                            break;
                        case PlaybackDevice.TelephoneHandset:
                            _CurrentInteraction = SessionManager.Instance.InteractionsManager.MakeStationConnection(target);
                            break;
                        default:
                            TraceTopics.VoicemailPlayer.warning("MakeConnection called with an invalid playback device");
                            // Only RemoteTelephone and TelephoneHandset can dial; PCSpeakers and
                            // any other device end here with an exception, which surfaces through
                            // EndMakeConnection.
                            throw new Exception(Localization.LoadString("INVALID_PLAYBACK_DEVICE_ERROR"));                            
                    }
                }

                if (_CurrentInteraction != null)
                {
                    TraceTopics.VoicemailPlayer.verbose("Interaction exists, beginning attribute watch for Eic_State");
                    try
                    {
                        // Watching the tag attribute and State lets
                        // OnCurrentInteractionAttributesChanged see disconnects; failures here are
                        // logged and the interaction is still returned, without disconnect or
                        // completion tracking.
                        _CurrentInteraction.StartWatching(SessionManager.VM_ATTRIBUTE_NAME, InteractionAttributeName.State);
                        _CurrentInteraction.AttributesChanged += OnCurrentInteractionAttributesChanged;

                        // Listen for PlayWaveAudioComplete items
                        CallInteraction callInteraction = _CurrentInteraction as CallInteraction;
                        if (callInteraction != null)
                        {
                            callInteraction.PlayWaveAudioComplete += OnPlayWaveAudioComplete;
                        }
                        else
                        {
                            TraceTopics.VoicemailPlayer.warning("Created interaction is not a call interaction!");
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.VoicemailPlayer.warning("Error starting to watch the interaction State attribute, non-fatal: {}", e.Message);
                    }
                }

                // The device type is recorded even when both connection attempts returned null.
                _CurrentInteractionDeviceType = device;
                return _CurrentInteraction;
		    }
		}


		private void ClearAudioPlayback()
		{
            using (TraceTopics.VoicemailPlayer.scope())
            {
                try
                {
                    CallInteraction callInteraction = _CurrentInteraction as CallInteraction;
                    if (callInteraction != null)
                    {
                        callInteraction.StopAllWaveAudio();
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.VoicemailPlayer.exception(e);
                }
            }
		}

		/// <summary>
		/// Ends the process of making a station connection over which to playback audio.
		/// </summary>
		/// <param name="result">Async result</param>
		/// <returns>An Interaction object</returns>
		public Interaction EndMakeConnection(IAsyncResult result)
		{
			return _makeConnectionAsyncDelegate.EndInvoke(result);
		}

		/// <summary>
		/// Begins the process of playback by asking the attribute to "PlayWaveAudio"
		/// </summary>
		/// <param name="callback">Async play callback</param>
		/// <param name="state">Async play state</param>
		/// <returns>Async result</returns>
		public IAsyncResult BeginPlay(AsyncCallback callback, object state)
		{
			return _playAsyncDelegate.BeginInvoke(callback, state);
		}

		private void PlayAsync()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        // PlayAsync needs a completed upload (a mapped server file) and a connected
		        // interaction; either missing throws, and the exception surfaces through EndPlay.
		        string remoteFileName = _FileMap[_CurrentLocalFile];
		        if (remoteFileName == null || remoteFileName.Length == 0)
		        {
		            throw new Exception(Localization.LoadString("NO_SERVER_FILE_ERROR"));
		        }

		        if (_CurrentInteraction == null || _CurrentInteraction.IsDisconnected)
		        {
		            throw new Exception(Localization.LoadString("NO_TARGET_SPECIFIED_ERROR"));
		        }

		        TraceTopics.VoicemailPlayer.note("remoteFileName={}, currentInteractionId={}", remoteFileName, _CurrentInteraction.InteractionId.Id);
		        try
		        {
		            CallInteraction callInteraction = _CurrentInteraction as CallInteraction;
		            if (callInteraction != null)
		            {
		                TraceTopics.VoicemailPlayer.verbose("Playing remote file to interaction");

		                // The Playing flag is set and PlaybackStarted raised before the
		                // asynchronous play is requested; errors thrown while requesting it are
		                // only logged, so Playing can stay true.
		                _Playing = true;
		                OnPlaybackStarted();

		                callInteraction.PlayWaveAudioAsync(remoteFileName, true, true, PlayWaveAudioCompleted, callInteraction);
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e);
		        }
		    }
		}

        private void PlayWaveAudioCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            using (TraceTopics.VoicemailPlayer.scope())
            {
                if (e.Error != null)
                {
                    TraceTopics.VoicemailPlayer.exception(e.Error);
                }
            }
        }

		/// <summary>
		/// Ends the process of playback by asking the attribute to "PlayWaveAudio"
		/// </summary>
		/// <param name="result">Async result</param>
		public void EndPlay(IAsyncResult result)
		{
			_playAsyncDelegate.EndInvoke(result);
		}


		private static void StopAllWaveAudioAsync(CallInteraction callInteraction)
		{
			callInteraction.StopAllWaveAudio();
		}


		/// <summary>
		/// Begins the process of stopping playback.
		/// </summary>
		/// <param name="callback">Async stop callback</param>
		/// <param name="state">Async stop state</param>
		/// <returns>Async result</returns>
		public IAsyncResult BeginStop(AsyncCallback callback, object state)
		{
		    using (TraceTopics.VoicemailPlayer.scope())
		    {
		        CallInteraction callInteraction = _CurrentInteraction as CallInteraction;
		    
		        // Stopping requires a connected call interaction; otherwise BeginStop throws on
		        // the caller's thread instead of returning an async result.
		        if (callInteraction != null && !callInteraction.IsDisconnected)
		        {
		            return _stopAllWaveAudioAsyncDelegate.BeginInvoke(callInteraction, callback, state);
		        }
                else
                {
                    TraceTopics.VoicemailPlayer.warning("Stop called, but no interaction exists to stop");
                    throw new Exception(Localization.LoadString("NOTHING_TO_STOP_ERROR"));   
                }
		    }
		}


		/// <summary>
		/// Ends the process of stopping playback.
		/// </summary>
		/// <param name="result">Async result</param>
		public void EndStop(IAsyncResult result)
		{
            using (TraceTopics.VoicemailPlayer.scope())
            {
                _stopAllWaveAudioAsyncDelegate.EndInvoke(result);
                // Playing is cleared only after EndInvoke returns; if the stop failed, EndInvoke
                // rethrows and the state is left unchanged.
                _Playing = false;
                OnPlaybackStopped();
            }
		}


		private void OnUploaded()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            // Subscriber exceptions are logged and swallowed, so a failing handler cannot
		            // break upload, play or stop.
		            if (Uploaded != null)
		            {
		                Uploaded(this, EventArgs.Empty);
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e);
		            // don't propagate out exceptions from subscribers...
		        }
		    }
		}

		private void OnPlaybackStarted()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            if (PlaybackStarted != null)
		            {
		                PlaybackStarted(this, EventArgs.Empty);
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e);
		            // don't propagate out exceptions from subscribers...
		        }
		    }
		}

		private void OnPlaybackStopped()
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            if (PlaybackStopped != null)
		            {
		                PlaybackStopped(this, EventArgs.Empty);
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e);
		            // don't propagate out exceptions from subscribers...
		        }
		    }
		}

		private void OnUploadProgressChanged(TransferProgressChangedEventArgs e)
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            if (UploadProgressChanged != null)
		            {
		                UploadProgressChanged(this, e);
		            }
		        }
		        catch (Exception ex)
		        {
		            TraceTopics.VoicemailPlayer.exception(ex);
		            // don't propagate out exceptions from subscribers...
		        }
		    }
		}

		private void OnRemoteFileHelperUploadProgressChanged(object sender, TransferProgressChangedEventArgs e)
		{
			OnUploadProgressChanged(e);
		}


		// When we search interactions, or watch a given interaction, we'll be detecting changes in the State attribute.
		// When a connection fails, or disconnects, or finishes playing and the user disconnects it, that will cause a state
		// change to no longer be a state we care about.  When this method is called, we're going to look to see in the
		// state of the interaction is one we should clean this interaction up over.
		private void OnCurrentInteractionAttributesChanged(object sender, AttributesEventArgs e)
		{
		   using (TraceTopics.VoicemailPlayer.scope())
		   {
              // This trace reads _CurrentInteraction outside the try, and the field can already be
              // null when an interaction replaced without cleanup still raises this event.
              if (_CurrentInteraction != null)
              {
                  TraceTopics.VoicemailPlayer.verbose("_CurrentInteraction with attributes: {}, id: {}", _CurrentInteraction.GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME), _CurrentInteraction.InteractionId);
              }

              try
              {
                  // First, if the interaction is disconnected, stop watching it
                  if (_CurrentInteraction != null && _CurrentInteraction.IsDisconnected)
                  {
                      TraceTopics.VoicemailPlayer.verbose("CurrentInteraction is disconnected, stopping watch and clearing");
                      CleanUpCurrentInteraction();
                  }
              }
              catch (Exception ex)
              {
                  TraceTopics.VoicemailPlayer.exception(ex);
              }
		   }
		}

		private void CleanUpCurrentInteraction()
		{
            using (TraceTopics.VoicemailPlayer.scope())
            {
                TraceTopics.VoicemailPlayer.note("Cleaning up _CurrentInteraction with attributes: {}, id: {}", _CurrentInteraction.GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME), _CurrentInteraction.InteractionId);

                // Clean up our interaction
                _CurrentInteraction.AttributesChanged -= OnCurrentInteractionAttributesChanged;

                // Stop listening for PlayWaveAudioComplete items
                CallInteraction callInteraction = _CurrentInteraction as CallInteraction;
                if (callInteraction != null)
                {
                    callInteraction.PlayWaveAudioComplete -= OnPlayWaveAudioComplete;
                }
                else
                {
                    TraceTopics.VoicemailPlayer.warning("Current interaction is not a call interaction!");
                }

                _CurrentInteraction.StopWatching();
                _CurrentInteraction = null;

                // PCSpeakers is the value reported when no call interaction is held.
                _CurrentInteractionDeviceType = PlaybackDevice.PCSpeakers;

                // Stopped playing, stopped playback
                _Playing = false;
                OnPlaybackStopped();
            }
		}

        /// <summary>
        /// The server reports that the wave audio finished, which ends the Playing state without
        /// hanging up the call.
        /// </summary>
        private void OnPlayWaveAudioComplete(object sender, EventArgs e)
        {
            using(TraceTopics.VoicemailPlayer.scope())
            {
                // Playback has stopped.
                _Playing = false;
                OnPlaybackStopped();
            }
        }


		private Interaction FindExistingInteraction(PlaybackDevice device, string target)
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        Interaction ret = null;
		        try
		        {
		            string attributeValue = CreateInteractionAttributeValue(device, target);
		            if (attributeValue.Length > 0)
		            {
		                TraceTopics.VoicemailPlayer.verbose("Looking for interaction with attribute: {}={}", SessionManager.VM_ATTRIBUTE_NAME, attributeValue);
		                System.Collections.ObjectModel.ReadOnlyCollection<Interaction> interactions = SessionManager.Instance.MyInteractions.GetContents();
		                if (interactions != null)
		                {
		                    for (int i = 0; i < interactions.Count; i++)
		                    {
		                        // Only connected interactions are considered; the first one whose
		                        // tag matches without regard to case is returned.
		                        if (interactions[i].IsDisconnected == false)
		                        {
		                            string attributeToCompate = interactions[i].GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME);
		                            if (attributeToCompate.Equals(attributeValue, StringComparison.OrdinalIgnoreCase))
		                            {
		                                TraceTopics.VoicemailPlayer.verbose("Found interaction with matching attribute: {}", interactions[i].ToString());
		                                ret = interactions[i];
		                                break;
		                            }
		                        }
		                    }
		                }

		                if (ret == null)
		                {
		                    TraceTopics.VoicemailPlayer.verbose("Interaction not found.");
		                }
		            }
		            else
		            {
		                TraceTopics.VoicemailPlayer.verbose("No attribute value was computed to look for, unable to find an existing interaction");
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.note("Error searching for existing interaction, continuing: {}", e.Message);
		        }
		        return ret;
		    }
		}

		private static string CreateInteractionAttributeValue(PlaybackDevice device, string target)
		{
		    using (TraceTopics.VoicemailPlayer.scope())
		    {
		        // Any other device leaves this empty, and callers treat an empty value as "no
		        // reusable interaction".
		        string attributeValue = string.Empty;
		        try
		        {
		            switch (device)
		            {
		                case PlaybackDevice.RemoteTelephone:
		                    // The tag is "user:target:R" for remote numbers and "user:target:S"
		                    // for station handsets; FindExistingInteraction, MakeConnectionAsync
		                    // and the ClearInteractions patterns all rely on this exact layout and
		                    // its trailing letter.
		                    attributeValue = string.Format("{0}:{1}:R", SessionManager.Instance.Session.UserId, target);
		                    break;
		                case PlaybackDevice.TelephoneHandset:
		                    attributeValue = string.Format("{0}:{1}:S", SessionManager.Instance.Session.UserId, target);
		                    break;
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.exception(e, "Error creating interaction attribute value, continuing");
		        }
		        return attributeValue;
		    }
		}

		/// <summary>
		/// Clean up interactions.  If user preferences are set, this will clean up interactions associated with
		/// our user id, and with a remote audio device.  If not, interactions associated with our user ID (which
		/// uses the telephone handset to play audio) will still be cleared, but remote audio device interactions
		/// will persist.
		/// </summary>
		public void ClearInteractions()
		{
		    ClearInteractions(false);
		}

		/// <summary>
		/// Forcibly clear all interactions
		/// </summary>
		public void ClearInteractions(bool forceAllDisconnected)
		{
            using (TraceTopics.VoicemailPlayer.scope())
            {
                string[] attribute = null;

                if (ConfigurationManager.Settings.DisconnectAfterPlay || forceAllDisconnected == true)
                {
                    TraceTopics.VoicemailPlayer.verbose("Disconnecting remote connections");
                    // Index 1 holds the remote pattern and index 0 the station pattern set below;
                    // without DisconnectAfterPlay or force, the array has only the station
                    // pattern, so remote calls stay up.
                    attribute = new string[2];
                    // For user "u1" this gives "u1:.*:R", matching any remote target that the tag
                    // built in CreateInteractionAttributeValue carries, such as "u1:5551234:R".
                    attribute[1] = string.Format("{0}:.*:R", SessionManager.Instance.Session.UserId);
                }
                else
                {
                    TraceTopics.VoicemailPlayer.verbose("Leaving remote connections connected");
                    attribute = new string[1];
                }
                attribute[0] = string.Format("{0}:.*:S", SessionManager.Instance.Session.UserId);

                ClearInteractions(attribute, forceAllDisconnected);
            }
		}

		/// <summary>
		/// Method that clears appropraite interactions as defined by available attributes
		/// </summary>
		/// <param name="attributeValuesToMatch">
		/// Defines interactions that meet the criteria of our desired match.  This is a collection
		/// of values to match.  It is a regular expression string collection.
		/// </param>
		/// <param name="forceAllDisconnected">If this is true, all interactions will be disconnected regardless of their state.</param>
		private void ClearInteractions(string[] attributeValuesToMatch, bool forceAllDisconnected)
		{
		    using (ScopeTrace tracer = TraceTopics.VoicemailPlayer.scope())
		    {
		        try
		        {
		            // -1 is a sentinel id that no listed interaction is expected to carry, so when
		            // there is no current interaction, nothing is skipped in the loop below.
		            InteractionId idOfInteractionNotToClear = new InteractionId(-1);
		            // Put this one first (if it exists)
		            if (_CurrentInteraction != null)
		            {
		                // Store off the interaction ID we aren't going to delete
		                // so that, if we do loop through interactions and find this one 
		                // later, we'll know to skip it.
		                idOfInteractionNotToClear = _CurrentInteraction.InteractionId;

		                string attributeValueToCompare = _CurrentInteraction.GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME);

		                if (attributeValueToCompare != null)
		                {
		                    // Only a current interaction whose attribute ends in ":R" can be left
		                    // connected; ":S" (handset) interactions are always disconnected here,
		                    // whatever the settings.
		                    if (attributeValueToCompare.EndsWith(":R") && ConfigurationManager.Settings.DisconnectAfterPlay == false && forceAllDisconnected == false)
		                    {
		                        TraceTopics.VoicemailPlayer.verbose("Leaving _CurrentInteraction ({}, interactionID:{}) connected since it is to a remote connection and user doesn't want to disconnect remote connections", attributeValueToCompare, _CurrentInteraction.InteractionId);
		                    }
		                    else
		                    {
		                        TraceTopics.VoicemailPlayer.verbose( "Clearing _CurrentInteraction ({}, interactionID:{}) ", attributeValueToCompare, _CurrentInteraction.InteractionId);

		                        _CurrentInteraction.Disconnect();
		                    }
		                }
		            }

		            string criteria = string.Empty;
		            // Format the criteria strings into a readable format.
		            foreach (string s in attributeValuesToMatch)
		            {
		                criteria += s + "; ";
		            }

		            TraceTopics.VoicemailPlayer.verbose("Clearing interactions that have the following attribute values: {}", criteria);
		            System.Collections.ObjectModel.ReadOnlyCollection<Interaction> interactions = SessionManager.Instance.MyInteractions.GetContents();
		            if (interactions != null)
		            {
		                for (int i = 0; i < interactions.Count; i++)
		                {
		                    if (interactions[i].IsDisconnected == false && interactions[i].InteractionId != idOfInteractionNotToClear)
		                    {
		                        string attributeValueToCompare = interactions[i].GetWatchedStringAttribute(SessionManager.VM_ATTRIBUTE_NAME);

		                        for (int compareIterator = 0; compareIterator < attributeValuesToMatch.Length; compareIterator++)
		                        {
		                            // Look for a case-insensitive match of our attribute.
		                            if (Regex.IsMatch(attributeValueToCompare, attributeValuesToMatch[compareIterator], RegexOptions.IgnoreCase))
		                            {
		                                TraceTopics.VoicemailPlayer.verbose( "Clearing interaction: {} ({})", interactions[i].ToString(), attributeValueToCompare);

		                                interactions[i].Disconnect();
		                                break;
		                            }
		                        }
		                    }
		                }
		            }
		        }
		        catch (Exception e)
		        {
		            TraceTopics.VoicemailPlayer.note("Error received while disconnecting station audio interactions: {}", e.Message);
		        }
		    }
		}


        private void ClearDisconnectCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // Don't raise an exception because the disconnect failed,
                // just trace as a warning
                TraceTopics.VoicemailPlayer.warning("Exception received from Disconnect on interaction, ignoring: {}", e.Error.Message);
            }
        }
        
        private delegate Interaction MakeConnectionAsyncDelegate(PlaybackDevice device, string target);

		private delegate void PlayAsyncDelegate();

		private delegate void StopAllWaveAudioAsyncDelegate(CallInteraction callInteraction);

		private delegate bool UploadAsyncDelegate();

		// Call back delegate
		private static StopAllWaveAudioAsyncDelegate _stopAllWaveAudioAsyncDelegate = new StopAllWaveAudioAsyncDelegate(StopAllWaveAudioAsync);

		private NameValueCollection _FileMap;
		private string _CurrentLocalFile;
		private RemoteFileHelper _RemoteFile;
		private Interaction _CurrentInteraction;
		private PlaybackDevice _CurrentInteractionDeviceType;
		private bool _Playing;
		private UploadAsyncDelegate _uploadAsyncDelegate;
		private MakeConnectionAsyncDelegate _makeConnectionAsyncDelegate;
		private PlayAsyncDelegate _playAsyncDelegate;
	}
}
