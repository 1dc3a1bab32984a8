/*
 * Hosts a COM capture control on a Windows Forms surface and carries traffic both ways. Calls from
 * a form go through AxBuzzCaptureAtx, which forwards each property and method to the interface
 * pointer that AttachInterfaces fetches. Events come back the other way. The control calls
 * AxBuzzCaptureAtxEventMulticaster through the connection point that CreateSink opens. The
 * multicaster packs each callback's arguments into a new argument object and hands it to one of
 * the host's internal RaiseOn methods. That method fires the matching public event if anything
 * subscribed. CreateSink passes ocx to the connection point, so it depends on AttachInterfaces
 * having run first.
 */
namespace AxBuzzCaptureModuleLib {

	/// <summary>
	/// Windows Forms host of the capture ActiveX control: every member is forwarded to the
	/// control's IBuzzCaptureAtx interface, and its events come back through the multicaster.
	/// </summary>
	[System.Windows.Forms.AxHost.ClsidAttribute("{8e3767e2-2b87-400a-832b-2161e9da6e5b}")]
	[System.ComponentModel.DesignTimeVisibleAttribute(true)]
	public class AxBuzzCaptureAtx : System.Windows.Forms.AxHost {
		/// <summary>
		/// Assigned only in AttachInterfaces. Every forwarding member and CreateSink read it, so
		/// they all need the control instance to exist first.
		/// </summary>
		private BuzzCaptureModuleLib.IBuzzCaptureAtx ocx;
		/// <summary>
		/// Replaced with a fresh sink on each CreateSink call. Each sink keeps a reference back to
		/// this host.
		/// </summary>
		private AxBuzzCaptureAtxEventMulticaster eventMulticaster;
		/// <summary>
		/// Holds the connection made in CreateSink so that DetachSink can later break that same
		/// connection.
		/// </summary>
		private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

		/// <summary>
		/// The string passed to AxHost is the same CLSID as the class attribute. AxHost uses it to
		/// create the underlying COM object.
		/// </summary>
		public AxBuzzCaptureAtx() : base("8e3767e2-2b87-400a-832b-2161e9da6e5b") {
		}

		/// <summary>
		/// Hidden from designer serialization, so the designer does not write this value into form
		/// code. Reads and writes go to the control on every access, with nothing cached here.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual string CaptureFileName {
			get { return this.ocx.CaptureFileName; }
			set { this.ocx.CaptureFileName = value; }
		}
		/// <summary>
		/// Write-only: the host exposes a setter but no getter. Current mode changes arrive through
		/// the UpdateMachButtonStates event.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode MachineMode {
			set { this.ocx.MachineMode = value; }
		}
		/// <summary>
		/// Read-only. The interface exposes it as an accessor method, which this property wraps.
		/// </summary>
		public virtual BuzzCaptureModuleLib._eSimpleAVCapture_MachineMediaMode MachineMediaMode {
			get { return this.ocx.get_MachineMediaMode(); }
		}
		/// <summary>
		/// Returned as a plain object. The control decides its shape, and callers must cast it
		/// themselves.
		/// </summary>
		public virtual object EnumVidAudDevName {
			get { return this.ocx.get_EnumVidAudDevName(); }
		}
		/// <summary>
		/// The state value comes back from the control unchanged. This host neither checks it nor
		/// throws on it.
		/// </summary>
		public virtual BuzzCaptureModuleLib._eSimpleAVCapture_State InitAVCapture() {
			return this.ocx.InitAVCapture();
		}
		public virtual void StartCapture() {
			this.ocx.StartCapture();
		}
		public virtual void StopCapture() {
			this.ocx.StopCapture();
		}
		/// <summary>
		/// Returns the control's device type for the given name. Nothing is validated here.
		/// </summary>
		public virtual BuzzCaptureModuleLib._eSimpleAVCapture_DeviceType get_EnumVidDeviceType(string devName) {
			return this.ocx.get_EnumVidDeviceType(devName);
		}
		/// <summary>
		/// The setter-style method of the interface, exposed as an ordinary method.
		/// </summary>
		public virtual void put_EncQuality(BuzzCaptureModuleLib._eSimpleAVCapture_EncQuality eEncQuality) {
			this.ocx.put_EncQuality(eEncQuality);
		}
		public virtual void RunPrev() {
			this.ocx.RunPrev();
		}
		public virtual void UnSelectDevices() {
			this.ocx.UnSelectDevices();
		}
		/// <summary>
		/// Untyped, like EnumVidDevice below. The element layout belongs to the control.
		/// </summary>
		public virtual object EnumAudDevice() {
			return this.ocx.EnumAudDevice();
		}
		public virtual object EnumVidDevice() {
			return this.ocx.EnumVidDevice();
		}
		/// <summary>
		/// Arguments keep their order: video device first, then audio device.
		/// </summary>
		public virtual void SelectDevice(string vidDev, string audDev) {
			this.ocx.SelectDevice(vidDev, audDev);
		}

		/// <summary>
		/// These six events are the only ones a form can subscribe to. Each is raised only from its
		/// matching RaiseOn method below.
		/// </summary>
		public event _IBuzzCaptureAtxEvents_CaptureMessageEventHandler CaptureMessage;
		public event _IBuzzCaptureAtxEvents_OnEventEventHandler OnEvent;
		public event _IBuzzCaptureAtxEvents_OnErrorEventHandler OnError;
		public event _IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler SetElapsedTime;
		public event _IBuzzCaptureAtxEvents_SetTimecodeEventHandler SetTimecode;
		public event _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler UpdateMachButtonStates;

		/// <summary>
		/// Connects the multicaster to the control's event source once the control exists.
		/// </summary>
		protected override void CreateSink() {
			// The sink receives this host so that every callback can be routed back here.
			this.eventMulticaster = new AxBuzzCaptureAtxEventMulticaster(this);
			// Registers the sink on ocx for the _IBuzzCaptureAtxEvents interface. From this point
			// the control calls the multicaster's methods directly.
			this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(BuzzCaptureModuleLib._IBuzzCaptureAtxEvents));
		}
		protected override void DetachSink() {
			// Breaks the connection made in CreateSink, after which the control no longer reaches
			// the multicaster.
			this.cookie.Disconnect();
		}
		protected override void AttachInterfaces() {
			// Casting the COM object to IBuzzCaptureAtx throws InvalidCastException if the object
			// does not expose that interface.
			this.ocx = ((BuzzCaptureModuleLib.IBuzzCaptureAtx)(this.GetOcx()));
		}

		/// <summary>
		/// The null-conditional invoke reads the delegate once, so a callback with no subscribers
		/// does nothing. An exception thrown by a handler propagates back through the multicaster
		/// to the control's call.
		/// </summary>
		internal void RaiseOnCaptureMessage(object sender, _IBuzzCaptureAtxEvents_CaptureMessageEvent e) {
			this.CaptureMessage?.Invoke(sender, e);
		}
		internal void RaiseOnOnEvent(object sender, _IBuzzCaptureAtxEvents_OnEventEvent e) {
			this.OnEvent?.Invoke(sender, e);
		}
		internal void RaiseOnOnError(object sender, _IBuzzCaptureAtxEvents_OnErrorEvent e) {
			this.OnError?.Invoke(sender, e);
		}
		internal void RaiseOnSetElapsedTime(object sender, _IBuzzCaptureAtxEvents_SetElapsedTimeEvent e) {
			this.SetElapsedTime?.Invoke(sender, e);
		}
		internal void RaiseOnSetTimecode(object sender, _IBuzzCaptureAtxEvents_SetTimecodeEvent e) {
			this.SetTimecode?.Invoke(sender, e);
		}
		internal void RaiseOnUpdateMachButtonStates(object sender, _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent e) {
			this.UpdateMachButtonStates?.Invoke(sender, e);
		}
		/// <summary>
		/// The status reports below have no event on this host: nothing in the program listens to
		/// them, so they end here.
		/// </summary>
		internal void RaiseOnSetCurAvEncTime(object sender, _IBuzzCaptureAtxEvents_SetCurAvEncTimeEvent e) {
		}
		/// <summary>
		/// The event object the multicaster built is simply discarded here.
		/// </summary>
		internal void RaiseOnSetCurAvEncSpace(object sender, _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEvent e) {
		}
		internal void RaiseOnSetTempSpaceUsed(object sender, _IBuzzCaptureAtxEvents_SetTempSpaceUsedEvent e) {
		}
		internal void RaiseOnSetFileSizeCreated(object sender, _IBuzzCaptureAtxEvents_SetFileSizeCreatedEvent e) {
		}
		internal void RaiseOnUpdateCapButtonStates(object sender, _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent e) {
		}
	}

	/// <summary>
	/// Each delegate's parameters match the corresponding RaiseOn method, with the host passed as
	/// sender.
	/// </summary>
	public delegate void _IBuzzCaptureAtxEvents_CaptureMessageEventHandler(object sender, _IBuzzCaptureAtxEvents_CaptureMessageEvent e);
	public delegate void _IBuzzCaptureAtxEvents_OnEventEventHandler(object sender, _IBuzzCaptureAtxEvents_OnEventEvent e);
	public delegate void _IBuzzCaptureAtxEvents_OnErrorEventHandler(object sender, _IBuzzCaptureAtxEvents_OnErrorEvent e);
	public delegate void _IBuzzCaptureAtxEvents_SetElapsedTimeEventHandler(object sender, _IBuzzCaptureAtxEvents_SetElapsedTimeEvent e);
	public delegate void _IBuzzCaptureAtxEvents_SetTimecodeEventHandler(object sender, _IBuzzCaptureAtxEvents_SetTimecodeEvent e);
	public delegate void _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEventHandler(object sender, _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent e);

	/// <summary>
	/// Event arguments: one public field per parameter of the control's event, in its order.
	/// </summary>
	public class _IBuzzCaptureAtxEvents_CaptureMessageEvent {
		/// <summary>
		/// An unsigned 32-bit value, copied exactly as the control supplied it.
		/// </summary>
		public System.UInt32 nMessage;
		public string strMsg;
		public bool bAction;
		public bool bTerminal;
		public _IBuzzCaptureAtxEvents_CaptureMessageEvent(System.UInt32 nMessage, string strMsg, bool bAction, bool bTerminal) {
			this.nMessage = nMessage;
			this.strMsg = strMsg;
			this.bAction = bAction;
			this.bTerminal = bTerminal;
		}
	}
	/// <summary>
	/// Same layout scheme: a code, its text and one integer of extra data.
	/// </summary>
	public class _IBuzzCaptureAtxEvents_OnEventEvent {
		public System.UInt32 nEvent;
		public string strEvt;
		public int data;
		public _IBuzzCaptureAtxEvents_OnEventEvent(System.UInt32 nEvent, string strEvt, int data) {
			this.nEvent = nEvent;
			this.strEvt = strEvt;
			this.data = data;
		}
	}
	public class _IBuzzCaptureAtxEvents_OnErrorEvent {
		public int nError;
		public string strErr;
		public _IBuzzCaptureAtxEvents_OnErrorEvent(int nError, string strErr) {
			this.nError = nError;
			this.strErr = strErr;
		}
	}
	/// <summary>
	/// timeElapsed is stored as the control sends it, with no unit conversion.
	/// </summary>
	public class _IBuzzCaptureAtxEvents_SetElapsedTimeEvent {
		public double timeElapsed;
		public _IBuzzCaptureAtxEvents_SetElapsedTimeEvent(double timeElapsed) {
			this.timeElapsed = timeElapsed;
		}
	}
	public class _IBuzzCaptureAtxEvents_SetCurAvEncTimeEvent {
		public double timeAvailable;
		public _IBuzzCaptureAtxEvents_SetCurAvEncTimeEvent(double timeAvailable) {
			this.timeAvailable = timeAvailable;
		}
	}
	public class _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEvent {
		/// <summary>
		/// Stored as a 32-bit int, the type the callback declares.
		/// </summary>
		public int i64EncSpace;
		public _IBuzzCaptureAtxEvents_SetCurAvEncSpaceEvent(int i64EncSpace) {
			this.i64EncSpace = i64EncSpace;
		}
	}
	public class _IBuzzCaptureAtxEvents_SetTempSpaceUsedEvent {
		public int i64TempSpace;
		public _IBuzzCaptureAtxEvents_SetTempSpaceUsedEvent(int i64TempSpace) {
			this.i64TempSpace = i64TempSpace;
		}
	}
	public class _IBuzzCaptureAtxEvents_SetFileSizeCreatedEvent {
		public int i64FileSize;
		public _IBuzzCaptureAtxEvents_SetFileSizeCreatedEvent(int i64FileSize) {
			this.i64FileSize = i64FileSize;
		}
	}
	/// <summary>
	/// Hours, minutes, seconds and frames travel as separate integers, followed by the tcEnable
	/// flag.
	/// </summary>
	public class _IBuzzCaptureAtxEvents_SetTimecodeEvent {
		public int hours;
		public int mins;
		public int secs;
		public int frms;
		public bool tcEnable;
		public _IBuzzCaptureAtxEvents_SetTimecodeEvent(int hours, int mins, int secs, int frms, bool tcEnable) {
			this.hours = hours;
			this.mins = mins;
			this.secs = secs;
			this.frms = frms;
			this.tcEnable = tcEnable;
		}
	}
	public class _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent {
		public BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode mode;
		public bool bEnable;
		public _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode mode, bool bEnable) {
			this.mode = mode;
			this.bEnable = bEnable;
		}
	}
	/// <summary>
	/// Built by the multicaster but dropped by the host's empty RaiseOnUpdateCapButtonStates, so no
	/// form ever sees it.
	/// </summary>
	public class _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent {
		public BuzzCaptureModuleLib._eSimpleAVCapture_ModeStatus mode;
		public bool isSourceLocked;
		public bool isMacrovision;
		public _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent(BuzzCaptureModuleLib._eSimpleAVCapture_ModeStatus mode, bool isSourceLocked, bool isMacrovision) {
			this.mode = mode;
			this.isSourceLocked = isSourceLocked;
			this.isMacrovision = isMacrovision;
		}
	}

	/// <summary>
	/// Exposes no class interface, so COM reaches this sink only through the event interface it
	/// implements.
	/// </summary>
	[System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
	public class AxBuzzCaptureAtxEventMulticaster : BuzzCaptureModuleLib._IBuzzCaptureAtxEvents {
		/// <summary>
		/// Set once in the constructor and never reassigned, so every callback reaches the same
		/// host.
		/// </summary>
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
		/// <summary>
		/// Same pattern as CaptureMessage: wrap the arguments, then forward with the host as
		/// sender.
		/// </summary>
		public virtual void OnEvent(System.UInt32 nEvent, string strEvt, int data){
			_IBuzzCaptureAtxEvents_OnEventEvent e = new _IBuzzCaptureAtxEvents_OnEventEvent(nEvent, strEvt, data);
			parent.RaiseOnOnEvent(parent, e);
		}
		/// <summary>
		/// The error code and text are passed through as received, and no exception is raised here.
		/// </summary>
		public virtual void OnError(int nError, string strErr){
			_IBuzzCaptureAtxEvents_OnErrorEvent e = new _IBuzzCaptureAtxEvents_OnErrorEvent(nError, strErr);
			parent.RaiseOnOnError(parent, e);
		}
		public virtual void SetElapsedTime(double timeElapsed){
			_IBuzzCaptureAtxEvents_SetElapsedTimeEvent e = new _IBuzzCaptureAtxEvents_SetElapsedTimeEvent(timeElapsed);
			parent.RaiseOnSetElapsedTime(parent, e);
		}
		/// <summary>
		/// This callback and the next three end in empty host methods, so each builds an event
		/// object that is then thrown away.
		/// </summary>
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
		/// <summary>
		/// mode is the same enum type as the host's MachineMode setter, passed through together
		/// with bEnable.
		/// </summary>
		public virtual void UpdateMachButtonStates(BuzzCaptureModuleLib._eSimpleAVCapture_MachineMode mode, bool bEnable){
			_IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent e = new _IBuzzCaptureAtxEvents_UpdateMachButtonStatesEvent(mode, bEnable);
			parent.RaiseOnUpdateMachButtonStates(parent, e);
		}
		/// <summary>
		/// Like the four status callbacks above, this forward ends in an empty host method.
		/// </summary>
		public virtual void UpdateCapButtonStates(BuzzCaptureModuleLib._eSimpleAVCapture_ModeStatus mode, bool isSourceLocked, bool isMacrovision){
			_IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent e = new _IBuzzCaptureAtxEvents_UpdateCapButtonStatesEvent(mode, isSourceLocked, isMacrovision);
			parent.RaiseOnUpdateCapButtonStates(parent, e);
		}
	}
}
