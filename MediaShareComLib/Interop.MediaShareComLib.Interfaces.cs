/*
 * Declares, with empty bodies, the media-share component's coclass, source and event interfaces.
 * Each coclass interface joins a component interface with an event interface. Each event interface
 * ties a dispatch source to its provider, so handlers attached to a coclass object reach that
 * source's connection point.
 */
namespace MediaShareComLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Coclass interfaces: each carries its default interface's GUID, and `new` on it creates the
    /// coclass named in CoClass.
    /// </summary>
    [ComImport]
    [Guid("80F8C968-20B1-4A76-9FAB-B92080BC9D22")]
    [CoClass(typeof(HostClassClass))]
    public interface HostClass : IHost, _IHostEvents_Event
    {
    }

    /// <summary>
    /// Joins IAccount with the account events, so an object made this way exposes both through one
    /// reference.
    /// </summary>
    [ComImport]
    [Guid("F3E72536-F96F-4C63-9A54-BD88B2D75940")]
    [CoClass(typeof(AccountClassClass))]
    public interface AccountClass : IAccount, _IAccountEvents_Event
    {
    }

    [ComImport]
    [Guid("C641B45B-C867-47AD-9E73-FC064ED0FE24")]
    [CoClass(typeof(JobClassClass))]
    public interface JobClass : IJob, _IJobEvents_Event
    {
    }

    [ComImport]
    [Guid("C17CFF53-250E-4743-A2C1-E983905CF839")]
    [CoClass(typeof(MediaClassClass))]
    public interface MediaClass : IMedia, _IMediaEvents_Event
    {
    }

    /// <summary>
    /// Unlike the four above, takes its events from IJobsListener rather than from a _I*Events
    /// source of its own.
    /// </summary>
    [ComImport]
    [Guid("ADA8590A-EEBA-4DED-BD23-FFA6A0884CC1")]
    [CoClass(typeof(ManagersClassClass))]
    public interface ManagersClass : IMediaShareManager, IJobsListener_Event
    {
    }

    /// <summary>
    /// Source dispinterfaces: the components declare no event methods on them.
    /// </summary>
    [ComImport]
    [Guid("CF8698F4-90F7-4E56-8880-7A7C70559A45")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IHostEvents
    {
    }

    /// <summary>
    /// Dispatch-only, like _IHostEvents: any callbacks from this source come through
    /// IDispatch::Invoke.
    /// </summary>
    [ComImport]
    [Guid("3ADA1DAE-61A4-401E-9199-7E955B9A0BAE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IAccountEvents
    {
    }

    [ComImport]
    [Guid("4CD8C96D-195E-4743-9247-A2DA8D3D6D71")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IJobEvents
    {
    }

    [ComImport]
    [Guid("95A6C2C1-6E7B-444C-A467-B59C7DD3788D")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _IMediaEvents
    {
    }

    /// <summary>
    /// Event interfaces that the coclasses list; subscription goes through the matching
    /// *_EventProvider's add_/remove_ methods.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IHostEvents), typeof(_IHostEvents_EventProvider))]
    public interface _IHostEvents_Event
    {
    }

    /// <summary>
    /// FHidden keeps this interface out of what type-library browsers list. ComVisible(false) keeps
    /// it off COM entirely, since it exists only for managed subscription.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IAccountEvents), typeof(_IAccountEvents_EventProvider))]
    public interface _IAccountEvents_Event
    {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IJobEvents), typeof(_IJobEvents_EventProvider))]
    public interface _IJobEvents_Event
    {
    }

    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(_IMediaEvents), typeof(_IMediaEvents_EventProvider))]
    public interface _IMediaEvents_Event
    {
    }

    /// <summary>
    /// Links IJobsListener, the source ManagersClass listens through, to
    /// IJobsListener_EventProvider.
    /// </summary>
    [ComVisible(false)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComEventInterface(typeof(IJobsListener), typeof(IJobsListener_EventProvider))]
    public interface IJobsListener_Event
    {
    }
}
