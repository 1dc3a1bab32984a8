namespace AxBuzzCaptureModuleLib {

	/// <summary>
	/// Exposes no class interface, so COM reaches this sink only through the event interface it
	/// implements.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxBuzzCaptureAtxEventMulticaster : BuzzCaptureModuleLib._IBuzzCaptureAtxEvents {
		AxBuzzCaptureAtx parent; 
		/// <summary>
		/// parent must not be null, since every callback dereferences it without a check.
		/// </summary>
		public AxBuzzCaptureAtxEventMulticaster(AxBuzzCaptureAtx parent) {
			this.parent = parent;
		}
		/// <summary>
		/// Each callback wraps its arguments in a new event object and forwards it synchronously,
		/// on whatever thread the component calls in on.
		/// </summary>
		public virtual void CaptureMessage(System.UInt32 nMessage, string strMsg, bool bAction, bool bTerminal){
			_IBuzzCaptureAtxEvents_CaptureMessageEvent e = new _IBuzzCaptureAtxEvents_CaptureMessageEvent(nMessage, strMsg, bAction, bTerminal);
			// The hosting control, not this sink, is passed as sender, so handlers see the control
			// that owns the component.
			parent.RaiseOnCaptureMessage(parent, e);
		}
		public virtual void OnEvent(System.UInt32 nEvent, string strEvt, int data){
			_IBuzzCaptureAtxEvents_OnEventEvent e = new _IBuzzCaptureAtxEvents_OnEventEvent(nEvent, strEvt, data);
			parent.RaiseOnOnEvent(parent, e);
		}
		public virtual void OnError(int nError, string strErr){
			_IBuzzCaptureAtxEvents_OnErrorEvent e = new _IBuzzCaptureAtxEvents_OnErrorEvent(nError, strErr);
			parent.RaiseOnOnError(parent, e);
		}
		public virtual void SetElapsedTime(double timeElapsed){
			_IBuzzCaptureAtxEvents_SetElapsedTimeEvent e = new _IBuzzCaptureAtxEvents_SetElapsedTimeEvent(timeElapsed);
			parent.RaiseOnSetElapsedTime(parent, e);
		}
		public virtual void SetCurAvEncTime(double timeAvailable){
			_IBuzzCaptureAtxEvents_SetCurAvEncTimeEvent e = new _IBuzzCaptureAtxEvents_SetCurAvEncTimeEvent(timeAvailable);
			parent.RaiseOnSetCurAvEncTime(parent, e);
		}
		public virtual void SetCurAvEncSpace(int i64EncSpace){
			_IBuzzCaptureAtxEvents_SetCurAvEncSpaceEvent e = new _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEvent(i64EncSpace);
			parent.RaiseOnSetCurAvEncSpace(parent, e);
		}
		public virtual void SetTempSpaceUsed(int i64TempSpace){
			_IBuzzCaptureAtxEvents_SetTempSpaceUsedEvent e = new _IBuzzCaptureAtxEvents_SetTempSpaceUsedEvent(i64TempSpace);
			parent.RaiseOnSetTempSpaceUsed(parent, e);
		}
		public virtual void SetFileSizeCreated(int i64FileSize){
			_IBuzzCaptureAtxEvents_SetFileSizeCreatedEvent e = new _IBuzzCaptureAtxEvents_SetFileSizeCreatedEvent(i64FileSize);
			parent.RaiseOnSetFileSizeCreated(parent, e);
		}
		/// <summary>
		/// The timecode parts and tcEnable are passed on unchanged, with no range checks.
		/// </summary>
		public virtual void SetTimecode(int hours, int mins, int secs, int frms, bool tcEnable){
			_IBuzzCaptureAtxEvents_SetTimecodeEvent e = new _IBuzzCaptureAtxEvents_SetTimecodeEvent(hours, mins, secs, frms, tcEnable);
			parent.RaiseOnSetTimecode(parent, e);
		}
		public virtual void UpdateMachButtonStates(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode mode, bool bEnable){
			_IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent e = new _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent(mode, bEnable);
			parent.RaiseOnUpdateMachButtonStates(parent, e);
		}
		public virtual void UpdateCapButtonStates(BuzzCaptureModuleLib._eSimpleAVCapture_ModeStatus mode, bool isSourceLocked, bool isMacrovision){
			_IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent e = new _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent(mode, isSourceLocked, isMacrovision);
			parent.RaiseOnUpdateCapButtonStates(parent, e);
		}
	}
}
