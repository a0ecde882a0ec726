/*
 * Contract for a source of emergency call interactions. It raises events when the current call,
 * the call count or a message to show changes. Callers can step through calls as current, next and
 * previous, and can start record or monitor actions that report completion through an
 * AsyncCompletedEventHandler.
 */
using System;
using System.ComponentModel;
using PELMEDEX.ThinClient.Alerting;

namespace PELMEDEX.ThinClient.Interactions
{
	public interface IEmergencyAlertProvider
	{
		event EventHandler<EmergencyAlertEventArgs> CurrentCallChanged;
		event EventHandler<EmergencyCountEventArgs> CallCountChanged;
		event EventHandler<EmergencyMessageEventArgs> ShowEmergencyMessage;

		EmergencyCallInteraction GetCurrentCall();
		EmergencyCallInteraction GetNextCall();
		EmergencyCallInteraction GetPreviousCall();

		bool IsValidCapability(int capability);
		bool IsMonitoredByMe();
		bool IsRecordedByMe();
		bool IsCurrentCallDisconnected();

		bool PerformRecord(AsyncCompletedEventHandler completedCallback);
		bool PerformMonitor(AsyncCompletedEventHandler completedCallback);

		int GetEmergencyCallCount();
		int GetCurrentCallIndex();
		bool ValidateCallCount();
	}
}
