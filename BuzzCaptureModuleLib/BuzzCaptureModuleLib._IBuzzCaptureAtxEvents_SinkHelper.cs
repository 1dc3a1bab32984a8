/*
 * Receives calls on the _IBuzzCaptureAtxEvents interface and forwards each one to its matching
 * public delegate field. Every method follows the same path. It reads its field into a local, and
 * if a handler is set, it invokes that handler with the arguments unchanged; otherwise the call is
 * dropped silently. The internal constructor leaves all fields null, so code in the same assembly
 * must assign handlers after creating the helper. The m_dwCookie field starts at 0 and is left for
 * that code to set.
 */
namespace BuzzCaptureModuleLib
{
	using System.Runtime.InteropServices;

	[TypeLibType(TypeLibTypeFlags.FHidden), ClassInterface(ClassInterfaceType.None)]
	public sealed class _IBuzzCaptureAtxEvents_SinkHelper : _IBuzzCaptureAtxEvents
	{
		/// <summary>
		/// Each delegate field is public and may be null at any time; while a field is null, its
		/// event method does nothing.
		/// </summary>
		public _IBuzzCaptureAtxEvents_CaptureMessageEventHandler m_CaptureMessageDelegate;

		public _IBuzzCaptureAtxEvents_OnEventEventHandler m_OnEventDelegate;

		public _IBuzzCaptureAtxEvents_OnErrorEventHandler m_OnErrorDelegate;

		public _IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler m_SetElapsedTimeDelegate;

		public _IBuzzCaptureAtxEvents_SetCurAvEncTimeEventHandler m_SetCurAvEncTimeDelegate;

		public _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEventHandler m_SetCurAvEncSpaceDelegate;

		public _IBuzzCaptureAtxEvents_SetTempSpaceUsedEventHandler m_SetTempSpaceUsedDelegate;

		public _IBuzzCaptureAtxEvents_SetFileSizeCreatedEventHandler m_SetFileSizeCreatedDelegate;

		public _IBuzzCaptureAtxEvents_SetTimecodeEventHandler m_SetTimecodeDelegate;

		public _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler m_UpdateMachButtonStatesDelegate;

		public _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEventHandler m_UpdateCapButtonStatesDelegate;

		/// <summary>
		/// The helper never reads or changes this value after construction, so it stays 0 until
		/// outside code assigns it.
		/// </summary>
		public int m_dwCookie;

		public void CaptureMessage(uint a, string b, bool c, bool d)
		{
			// Copying the field to a local first means a concurrent reassignment to null between
			// the check and the call cannot raise a NullReferenceException; every method below
			// repeats this pattern.
			_IBuzzCaptureAtxEvents_CaptureMessageEventHandler captureMessageDelegate = this.m_CaptureMessageDelegate;
			if (captureMessageDelegate != null)
			{
				captureMessageDelegate(a, b, c, d);
				return;
			}
		}

		public void OnEvent(uint a, string b, int c)
		{
			_IBuzzCaptureAtxEvents_OnEventEventHandler onEventDelegate = this.m_OnEventDelegate;
			if (onEventDelegate != null)
			{
				onEventDelegate(a, b, c);
				return;
			}
		}

		public void OnError(int a, string b)
		{
			_IBuzzCaptureAtxEvents_OnErrorEventHandler onErrorDelegate = this.m_OnErrorDelegate;
			if (onErrorDelegate != null)
			{
				onErrorDelegate(a, b);
				return;
			}
		}

		public void SetElapsedTime(double a)
		{
			_IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler setElapsedTimeDelegate = this.m_SetElapsedTimeDelegate;
			if (setElapsedTimeDelegate != null)
			{
				setElapsedTimeDelegate(a);
				return;
			}
		}

		public void SetCurAvEncTime(double a)
		{
			_IBuzzCaptureAtxEvents_SetCurAvEncTimeEventHandler setCurAvEncTimeDelegate = this.m_SetCurAvEncTimeDelegate;
			if (setCurAvEncTimeDelegate != null)
			{
				setCurAvEncTimeDelegate(a);
				return;
			}
		}

		public void SetCurAvEncSpace(int a)
		{
			_IBuzzCaptureAtxEvents_SetCurAvEncSpaceEventHandler setCurAvEncSpaceDelegate = this.m_SetCurAvEncSpaceDelegate;
			if (setCurAvEncSpaceDelegate != null)
			{
				setCurAvEncSpaceDelegate(a);
				return;
			}
		}

		public void SetTempSpaceUsed(int a)
		{
			_IBuzzCaptureAtxEvents_SetTempSpaceUsedEventHandler setTempSpaceUsedDelegate = this.m_SetTempSpaceUsedDelegate;
			if (setTempSpaceUsedDelegate != null)
			{
				setTempSpaceUsedDelegate(a);
				return;
			}
		}

		public void SetFileSizeCreated(int a)
		{
			_IBuzzCaptureAtxEvents_SetFileSizeCreatedEventHandler setFileSizeCreatedDelegate = this.m_SetFileSizeCreatedDelegate;
			if (setFileSizeCreatedDelegate != null)
			{
				setFileSizeCreatedDelegate(a);
				return;
			}
		}

		/// <summary>
		/// The four ints and the bool pass through in their received order, so the handler must
		/// read them positionally as a, b, c, d, e.
		/// </summary>
		public void SetTimecode(int a, int b, int c, int d, bool e)
		{
			_IBuzzCaptureAtxEvents_SetTimecodeEventHandler setTimecodeDelegate = this.m_SetTimecodeDelegate;
			if (setTimecodeDelegate != null)
			{
				setTimecodeDelegate(a, b, c, d, e);
				return;
			}
		}

		/// <summary>
		/// The enum value is passed on without any range check, so a handler may receive values
		/// outside the named members.
		/// </summary>
		public void UpdateMachButtonStates(_eSimpleAVCapture_MachineMode a, bool b)
		{
			_IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler updateMachButtonStatesDelegate = this.m_UpdateMachButtonStatesDelegate;
			if (updateMachButtonStatesDelegate != null)
			{
				updateMachButtonStatesDelegate(a, b);
				return;
			}
		}

		public void UpdateCapButtonStates(_eSimpleAVCapture_ModeStatus a, bool b, bool c)
		{
			_IBuzzCaptureAtxEvents_UpdateCapButtonStatesEventHandler updateCapButtonStatesDelegate = this.m_UpdateCapButtonStatesDelegate;
			if (updateCapButtonStatesDelegate != null)
			{
				updateCapButtonStatesDelegate(a, b, c);
				return;
			}
		}

		/// <summary>
		/// Being internal, only code in this assembly can create the helper; the explicit nulls
		/// match the field defaults and leave every event unhandled until assigned.
		/// </summary>
		internal _IBuzzCaptureAtxEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_CaptureMessageDelegate = null;
			this.m_OnEventDelegate = null;
			this.m_OnErrorDelegate = null;
			this.m_SetElapsedTimeDelegate = null;
			this.m_SetCurAvEncTimeDelegate = null;
			this.m_SetCurAvEncSpaceDelegate = null;
			this.m_SetTempSpaceUsedDelegate = null;
			this.m_SetFileSizeCreatedDelegate = null;
			this.m_SetTimecodeDelegate = null;
			this.m_UpdateMachButtonStatesDelegate = null;
			this.m_UpdateCapButtonStatesDelegate = null;
		}
	}
}
