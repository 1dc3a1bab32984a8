/*
 * Keeps a set of cut sections drawn as screen masks on a playback canvas, and lets the user
 * create, resize and delete them with the playhead, with undo and redo. Sections are held two
 * ways: as a stored CutSectionValue array and as a position-ordered linked list of masks.
 * GetCutSections picks between them by the dirty count. StartCutting creates or selects a mask
 * under the playhead, and playhead moves then drag one of its edges through AjustScreenMasks,
 * which clamps against neighbours and scrolls the canvas. EndCutting checks spacing, may shift or
 * delete the mask, and pushes one undo command. Each mask's MaxLeftRange and MaxRightRange store
 * the neighbour limits and must be recomputed whenever its pivot or a neighbour changes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using RenvoLix.Utilities;
using RenvoLix.Model;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Data;
using System.Collections.Generic;
using System.ComponentModel;

namespace RenvoLix.CommonControls
{
	/// <summary>
	/// Playback that could cut section, make animation of resize and undo/redo
	/// </summary>
	abstract class TrackControlWithCutSection : TrackControl
	{
		#region Members
		/// <summary>
		/// Masks in left-to-right order, the same order GetCutSections reports. NewCutSection
		/// inserts each one after the last mask lying wholly before its position, so Next and
		/// Previous are the spatial neighbours.
		/// </summary>
		protected LinkedList<SimpleScreenMaskControl> _ScreenMasks = new LinkedList<SimpleScreenMaskControl>();
		/// <summary>
		/// The mask being cut or most recently selected or created. EndCutting reads it without a
		/// null check and clears it.
		/// </summary>
		protected SimpleScreenMaskControl _CurrentScreenMask = null;
		// Timers for showing/hiding popup window
		protected DispatcherTimer _PopupShowTimer = new DispatcherTimer(DispatcherPriority.Normal);
		protected DispatcherTimer _PopupHideTimer = new DispatcherTimer(DispatcherPriority.Normal);
		/// <summary>
		/// Type given to masks created by the cutting gestures and by UpdateScreenMasks, and used
		/// to filter DeleteCutSection lookups.
		/// </summary>
		protected ScreenMaskType _ScreenMaskType = ScreenMaskType.Deleted;
		// Dirty count, +1 when do, -1 when undo
		protected int _DirtyCount = 0;
		/// <summary>
		/// Last stored array of sections. While IsDirty is false it is returned directly instead of
		/// rebuilding from the masks.
		/// </summary>
		protected CutSectionValue[] _CutSections = null;

		// If the cursor is within the removed range
		protected bool _IsOnCut = false;
		// Is user is set the mask value
		protected bool _Cutting = false;
		// The max/min distance for a cutsection from another cutsection
		protected double _ValidValueDistance = 10;

		/// <summary>
		/// Undo history of the cut commands. Each command holds the Add and DeleteWithoutUndoRedo
		/// delegates, so replaying it never records new history.
		/// </summary>
		protected CutSectionUndoRedoManager _UndoRedoManager = new CutSectionUndoRedoManager();
		/// <summary>
		/// _New and _ResizeMove record which gesture StartCutting began. EndCutting reads them to
		/// decide which undo command to push, then resets both.
		/// </summary>
		protected bool _New = false;
		protected bool _ResizeMove = false;
		/// <summary>
		/// Collects the append command of a newly created mask plus any resize made before
		/// EndCutting, so one undo removes the whole gesture.
		/// </summary>
		protected BatchUndoRedo _NewBatchUndoRedo;
		/// <summary>
		/// Start and end values captured when a cut begins; EndChangeRangeUndoRedo compares against
		/// them to detect a change.
		/// </summary>
		protected CutSectionValue _StartCutSection;

		#endregion

		/// <summary>
		/// Undo and Redo are bound per instance here, so the commands only reach this control when
		/// it or a descendant has keyboard focus.
		/// </summary>
		public TrackControlWithCutSection()
		{
			CommandBinding();
		}
		#region Events
		public static readonly RoutedEvent PlayheadExceedCutRangeEvent;
		public static readonly RoutedEvent PlayheadOnCutChangedEvent;
		private CancelEventHandler _PreviewCuttingStartedHandler;
		public static readonly RoutedEvent CuttingStartedEvent;
		public static readonly RoutedEvent CuttingEndedEvent;

		/// <summary>
		/// Registers the routed events with bubble routing and also assigns the base class's
		/// AnimationCompleted and AnimationStarted events, owned by this type.
		/// </summary>
		static TrackControlWithCutSection()
		{
			PlayheadExceedCutRangeEvent = EventManager.RegisterRoutedEvent("PlayheadExceedCutRange", RoutingStrategy.Bubble, typeof(PlayheadExceedCutRangeEventHandler), typeof(TrackControlWithCutSection));
			PlayheadOnCutChangedEvent = EventManager.RegisterRoutedEvent("PlayheadOnCutChanged", RoutingStrategy.Bubble, typeof(PlayheadOnCutChangedEventHandler), typeof(TrackControlWithCutSection));
			CuttingStartedEvent = EventManager.RegisterRoutedEvent("CuttingStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControlWithCutSection));
			CuttingEndedEvent = EventManager.RegisterRoutedEvent("CuttingEnded", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControlWithCutSection));
			TrackControl.AnimationCompletedEvent = EventManager.RegisterRoutedEvent("AnimationCompleted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControlWithCutSection));
			TrackControl.AnimationStartedEvent = EventManager.RegisterRoutedEvent("AnimationStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TrackControlWithCutSection));
		}

		public event PlayheadExceedCutRangeEventHandler PlayheadExceedCutRange
		{
			add { AddHandler(PlayheadExceedCutRangeEvent, value); }
			remove { RemoveHandler(PlayheadExceedCutRangeEvent, value); }
		}

		/// <summary>
		/// Carries the clamped value so listeners can correct the playhead after AjustScreenMasks
		/// stops it at a neighbour or at the end of the range.
		/// </summary>
		protected virtual void OnPlayheadExceedCutRange(ExceedDirection Direction, double CorrectValue)
		{
			PlayheadExceedCutRangeArgs args = new PlayheadExceedCutRangeArgs(Direction, CorrectValue);
			args.RoutedEvent = PlayheadExceedCutRangeEvent;
			this.RaiseEvent(args);
		}

		// Raised when IsOnCut property changed
		public event PlayheadOnCutChangedEventHandler PlayheadOnCutChanged
		{
			add { this.AddHandler(PlayheadOnCutChangedEvent, value); }
			remove { this.RemoveHandler(PlayheadOnCutChangedEvent, value); }
		}

		/// <summary>
		/// Called before the field is stored, so the args carry both the previous and the requested
		/// state.
		/// </summary>
		protected virtual void OnPlayheadOnCutChanged(bool oldIsOnCut, bool newIsOnCut)
		{
			PlayheadOnCutChangedArgs args = new PlayheadOnCutChangedArgs(oldIsOnCut, newIsOnCut);
			args.RoutedEvent = PlayheadOnCutChangedEvent;
			this.RaiseEvent(args);
		}
		// Raised before cutting starts; cutting is cancelled if a handler sets Cancel
		public event CancelEventHandler PreviewCuttingStarted
		{
			// Held as a plain delegate rather than a routed event, so only handlers added directly
			// to this control are asked.
			add
			{
				_PreviewCuttingStartedHandler += value;
			}

			remove
			{
				_PreviewCuttingStartedHandler -= value;
			}
		}
		/// <summary>
		/// Returns true when cutting must not start. Every handler receives the same args object,
		/// so a later handler can reset Cancel set by an earlier one.
		/// </summary>
		private bool OnPreviewCuttingStarted()
		{
			CancelEventArgs args = new CancelEventArgs();
			args.Cancel = false;
			if (_PreviewCuttingStartedHandler != null)
			{
				_PreviewCuttingStartedHandler(this, args);
			}
			return args.Cancel;
		}
		// Raised when cutting started
		public event RoutedEventHandler CuttingStarted
		{
			add { this.AddHandler(CuttingStartedEvent, value); }
			remove { this.RemoveHandler(CuttingStartedEvent, value); }
		}

		protected void OnCuttingStarted()
		{
			RoutedEventArgs args = new RoutedEventArgs();
			args.RoutedEvent = CuttingStartedEvent;
			this.RaiseEvent(args);
		}
		// Raised when cutting ended
		public event RoutedEventHandler CuttingEnded
		{
			add { this.AddHandler(CuttingEndedEvent, value); }
			remove { this.RemoveHandler(CuttingEndedEvent, value); }
		}

		protected void OnCuttingEnded()
		{
			RoutedEventArgs args = new RoutedEventArgs();
			args.RoutedEvent = CuttingEndedEvent;
			this.RaiseEvent(args);
		}

		#endregion
		#region Properties
		// Get/Set dirty state
		public bool IsDirty
		{
			// A negative count also reads as clean. For example, undo after loading drops the
			// count to -1, and a redo brings it back to 0.
			get { return _DirtyCount > 0; }
			set
			{
				if (!value)
					_DirtyCount = 0;
				else
					_DirtyCount = 1;
			}
		}
		// Get/Set cutsections
		public virtual CutSectionValue[] CutSections
		{
			get { return GetCutSections(); }
			set
			{
				SetCutSections(value);
				// Assigning sections counts as loading a clean state, so the count is reset and
				// later reads return this array until something is edited.
				IsDirty = false;
			}
		}

		protected virtual CutSectionValue[] GetCutSections()
		{
			if (!IsDirty)
			{
				return _CutSections;
			}
			// Once edited, the masks are the live truth and are converted back to values on every
			// read.
			return ScreenMasksToCutSections();
		}

		// Set screen masks without delete/add undo/redo
		protected virtual void SetCutSections(CutSectionValue[] cutSections)
		{
			_CutSections = cutSections;
			UpdateScreenMasks(cutSections);
		}

		/// <summary>
		/// Returns null, not an empty array, when there are no masks. CutSectionValue is a value
		/// type, so the array elements can be written field by field without creating them first.
		/// </summary>
		protected CutSectionValue[] ScreenMasksToCutSections()
		{
			if (_ScreenMasks.Count <= 0)
			{
				return null;
			}
			CutSectionValue[] cutSections = new CutSectionValue[_ScreenMasks.Count];
			int i = 0;
			foreach (SimpleScreenMaskControl sm in _ScreenMasks)
			{
				cutSections[i].StartValue = PlaybackPosToValue(GetLeftEdgePosition(sm));
				cutSections[i].EndValue = PlaybackPosToValue(GetRightEdgePosition(sm));
				i++;
			}
			return cutSections;
		}

		protected void UpdateScreenMasks(CutSectionValue[] cutSections)
		{
			// ClearScreenMasks empties all canvas children, so the canvas is rebuilt from the
			// sections every time.
			ClearScreenMasks();
			if (cutSections == null || cutSections.Length == 0)
			{
				return;
			}
			for (int i = 0; i < cutSections.Length; i++)
			{
				// Each section is added without history, so rebuilding never adds to the undo
				// stack.
				AddCutSectionWithoutUndoRedo(cutSections[i], _ScreenMaskType);
			}
		}
		// Is cursor on the cut section
		protected bool IsOnCut
		{
			get { return _IsOnCut; }
			set
			{
				// The event is raised on every assignment, including when the value does not
				// change.
				OnPlayheadOnCutChanged(this._IsOnCut, value);
				this._IsOnCut = value;
			}
		}

		protected virtual void SetIsOnCut()
		{
			// Only a mask of type Deleted counts as "on cut". A mask of another type under the
			// playhead gives false, and so does no mask.
			double leftEdge = Canvas.GetLeft(this.PlayheadThumb);
			double value = PlaybackPosToValue(leftEdge);
			SimpleScreenMaskControl sm = GetScreenMaskByValue(value);
			IsOnCut = (sm == null ? false : sm.Type == ScreenMaskType.Deleted);
		}

		public bool IsCutting
		{
			get { return _Cutting; }
		}
		// Distance between two cutsection.
		public double ValidValueDistance
		{
			get
			{
				return _ValidValueDistance;
			}
			set
			{
				_ValidValueDistance = value;
			}
		}
		#endregion

		#region Command binding

		protected void CommandBinding()
		{
			CommandBinding undoCmdBinding = new CommandBinding(ApplicationCommands.Undo);
			undoCmdBinding.Executed += new ExecutedRoutedEventHandler(undoCmdBinding_Executed);
			undoCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(undoCmdBinding_CanExecute);
			this.CommandBindings.Add(undoCmdBinding);

			CommandBinding redoCmdBinding = new CommandBinding(ApplicationCommands.Redo);
			redoCmdBinding.Executed += new ExecutedRoutedEventHandler(redoCmdBinding_Executed);
			redoCmdBinding.CanExecute += new CanExecuteRoutedEventHandler(redoCmdBinding_CanExecute);
			this.CommandBindings.Add(redoCmdBinding);
		}

		private void redoCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanRedo;
		}

		private void redoCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				// An active cut is committed first, so its pending command is in the history
				// before redo or undo runs, and the mask stops glowing.
				EndCutting();
				if (_UndoRedoManager.Redo())
				{
					// The count is changed only when the manager reports it actually applied a
					// command.
					_DirtyCount += 1;
					SetIsOnCut();
				}
			}
			catch (Exception ex)
			{
				// Any failure while replaying is shown to the user rather than propagated out of
				// the command handler.
				MessageBox.Show(ex.Message);
			}
		}

		private void undoCmdBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
		{
			e.CanExecute = CanUndo;
		}

		private void undoCmdBinding_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			try
			{
				EndCutting();
				if (_UndoRedoManager.Undo())
				{
					_DirtyCount -= 1;
					SetIsOnCut();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		public virtual bool CanUndo
		{
			get { return _UndoRedoManager.CanUndo; }
		}

		public virtual bool CanRedo
		{
			get { return _UndoRedoManager.CanRedo; }
		}

		// Start resizing
		protected void StartChangeRangeUndoRedo(SimpleScreenMaskControl sm)
		{
			if (sm == null)
				return;
			// Snapshots the mask's current values; EndChangeRangeUndoRedo needs this to have run
			// on the same mask.
			_StartCutSection = GetCutSectionFromScreenMask(sm);
		}

		// End resizing and return the undo/redo command
		protected IUndoRedo EndChangeRangeUndoRedo(SimpleScreenMaskControl sm)
		{
			if (sm == null)
				return null;

			CutSectionValue cutSection = GetCutSectionFromScreenMask(sm);
			// An unchanged range gives null, so a click that selects a mask without dragging adds
			// no history.
			if (_StartCutSection.StartValue == cutSection.StartValue && _StartCutSection.EndValue == cutSection.EndValue)
			{
				return null;
			}
			ModifyCutSectionUndoRedo undoRedo =
			new ModifyCutSectionUndoRedo(_StartCutSection, cutSection, _ScreenMaskType, AddCutSectionWithoutUndoRedo, DeleteCutSectionWithoutUndoRedo);
			return undoRedo;
		}

		/// <summary>
		/// Masks and old sections are paired by index in list order, and the loop stops at
		/// whichever runs out first. Each mask animates its width from the old value span times the
		/// old scale to its current pixel width, and its position from the old location to its
		/// current left edge. For example, an old start of 20 with Minimum 0 and an old scale of 2
		/// gives an old position of 41.
		/// </summary>
		public virtual void AnimateCutSectionsAndPlayhead(CutSectionValue[] oldCutSections, double oldWidthPerValue, double oldPlayheadPos)
		{
			DoubleAnimation animation = null;
			AnimationClock animationClock = null;
			// Cut sections
			if (oldCutSections != null)
			{
				int i = 0;
				double oldWidth = 0;
				double oldCenterPos = 0;
				for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null && i < oldCutSections.Length; sm = sm.Next)
				{
					oldWidth = (oldCutSections[i].EndValue - oldCutSections[i].StartValue) * oldWidthPerValue;
					animationClock = sm.Value.AnimateWidth(oldWidth, GetPositionWidth(sm.Value));
					AttachAnimation(animationClock);
					oldCenterPos = (oldCutSections[i].StartValue - Minimum) * oldWidthPerValue + oldWidthPerValue / 2;
					animationClock = AnimateElementPos(sm.Value, oldCenterPos, GetLeftEdgePosition(sm.Value));
					AttachAnimation(animationClock);
					i++;
				}
			}
			// Playhead location
			double playheadPos = ValueToPlaybackPos(Value);
			// The playhead is animated only when its pixel position actually changed.
			if (oldPlayheadPos != playheadPos)
			{
				animationClock = AnimateElementPos(PlayheadThumb, oldPlayheadPos, playheadPos);
				AttachAnimation(animationClock);
			}
		}

		// Adds a cutsection without add undo/redo command
		public bool AddCutSectionWithoutUndoRedo(CutSectionValue cutSection, ScreenMaskType type)
		{
			// Values are converted to pixels first, because mask geometry is kept in canvas
			// positions.
			double startPos = ValueToPlaybackPos(cutSection.StartValue);
			double endPos = ValueToPlaybackPos(cutSection.EndValue);
			// Create new cutsection
			SimpleScreenMaskControl sm = NewCutSection(startPos, type);
			// Ajust edge
			if (sm != null)
			{
				// The new mask starts with zero width at the start position. Dragging its right
				// side out to endPos through AjustScreenMasks grows it, and clamps it against any
				// neighbour, so the result can be narrower than requested.
				AjustScreenMasks(sm, startPos, ref endPos);
			}
			// Success means only that a mask was created, even if clamping left it shorter than
			// the section.
			return (sm != null);
		}

		// Adds a cutsection with add undo/redo command
		public bool AddCutSection(CutSectionValue cutSection, ScreenMaskType type)
		{
			if (!AddCutSectionWithoutUndoRedo(cutSection, type))
				return false;

			// History is recorded only after the mask exists, and each successful add counts as
			// one dirty step.
			_UndoRedoManager.AddUndoRedo(new AppendCutSectionUndoRedo(cutSection, type, AddCutSectionWithoutUndoRedo, DeleteCutSectionWithoutUndoRedo));
			_DirtyCount++;
			return true;
		}
		// Delete a cutsection without add undo/redo command
		public bool DeleteCutSectionWithoutUndoRedo(CutSectionValue cutSection, ScreenMaskType type)
		{
			// The mask is found by the section's midpoint, which is more robust than the exact
			// edges after pixel rounding. For example, 100..140 looks up value 120.
			double position = (cutSection.StartValue + cutSection.EndValue) / 2;
			SimpleScreenMaskControl sm = GetScreenMaskByValue(position, type);
			if (sm == null)
			{
				return false;
			}
			if (sm == _CurrentScreenMask)
			{
				// Ending the cut first commits or discards the mask's pending gesture before it is
				// removed.
				EndCutting();
			}
			if (!DelScreenMask(sm))
			{
				return false;
			}
			// The stored array is refreshed so a later clean read does not return the removed
			// section.
			this._CutSections = GetCutSections();
			return true;
		}
		// Delete a cutsection with delete/redo command
		public bool DeleteCutSection(CutSectionValue cutSection, ScreenMaskType type)
		{
			if (!DeleteCutSectionWithoutUndoRedo(cutSection, type))
				return false;
			_UndoRedoManager.AddUndoRedo(new DeleteCutSectionUndoRedo(cutSection, type, AddCutSectionWithoutUndoRedo, DeleteCutSectionWithoutUndoRedo));
			_DirtyCount++;
			return true;
		}
		// Delete current cutsection
		public bool DeleteCurrentCutSection()
		{
			// With nothing selected there is nothing to delete, and this counts as success.
			if (_CurrentScreenMask == null)
				return true;
			return DeleteCutSection(GetCutSectionFromScreenMask(_CurrentScreenMask), _ScreenMaskType);
		}
		// Start cutting
		public virtual void StartCutting()
		{
			// Calling this while already cutting does nothing, and it returns early if a preview
			// handler cancels or no mask can be created or selected.
			if (_Cutting)
				return;
			if (OnPreviewCuttingStarted())
				return;
			if (!NeworSelCutSectionAtPlayheadPos())
				return;
			_Cutting = true;
			// Both the playhead and the mask glow while cutting; EndCutting turns both off.
			PlayheadThumb.IsGlowing = true;
			_CurrentScreenMask.IsGlowing = true;
			OnCuttingStarted();
		}
		// End cutting
		public virtual void EndCutting()
		{
			EndCutting(false);
		}
		/// <summary>
		/// When silent is true, validation still shifts or deletes the mask but shows no dialogs.
		/// </summary>
		public virtual void EndCutting(bool silent)
		{
			if (!_Cutting)
				return;
			_Cutting = false;
			PlayheadThumb.IsGlowing = false;
			_CurrentScreenMask.IsGlowing = false;
			// When the mask fails validation it has already been deleted, and no undo command is
			// pushed.
			if (JudgeScreenMaskWhenCutting(_CurrentScreenMask, silent))
			{
				// Does end of valid cutsection range
				// Cutsection is valid, add undo redo command
				IUndoRedo endUndoRedo = EndChangeRangeUndoRedo(_CurrentScreenMask);
				// For a resize, only a real range change is recorded, as a single modify command.
				if (_ResizeMove)
				{
					if (endUndoRedo != null)
					{
						this._UndoRedoManager.AddUndoRedo(endUndoRedo);
						this._DirtyCount++;
					}
					_ResizeMove = false;
				}
				else if (_New)
				{
					// For a new mask, the batch always contains the append command, plus the
					// resize if the drag changed the range.
					if (endUndoRedo != null)
					{
						this._NewBatchUndoRedo.AddUndoRedo(endUndoRedo);
					}
					this._UndoRedoManager.AddUndoRedo(_NewBatchUndoRedo);
					this._DirtyCount += 1;
					_New = false;
				}
				// Store cutsections
				this._CutSections = GetCutSections();
			}
			_ResizeMove = false;
			_New = false;

			OnCuttingEnded();
			// Focus goes back to the canvas, and the mask stops taking focus until it is selected
			// again.
			this.PlaybackCanvas.Focusable = true;
			this.PlaybackCanvas.Focus();
			this._CurrentScreenMask.Focusable = false;
			this._CurrentScreenMask = null;
		}

		// Judge if cutting range is valid
		protected virtual bool JudgeScreenMaskWhenCutting(SimpleScreenMaskControl sm, bool silent)
		{
			string errorMsg;
			CutSectionValue cutSection = GetValidCutSection(sm, out errorMsg);
			double myLeft = PlaybackPosToValue(GetLeftEdgePosition(sm));
			double myRight = PlaybackPosToValue(GetRightEdgePosition(sm));
			if (myLeft == cutSection.StartValue && myRight == cutSection.EndValue)
			{
				return true;
			}

			string delMsg = errorMsg + "\r\n" + Application.Current.Resources["Error_CannotAjust"];
			string moveMsg = errorMsg + "\r\n" + Application.Current.Resources["Warning_AutoAjust"];
			string adjustFailed = Application.Current.Resources["Warning_AjustFailed"] as string;
			// Out of range
			if (cutSection.StartValue > cutSection.EndValue)
			{
				OnAnimationStarted();
				if(!silent)
					UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, delMsg, AlertDialog.AlertButtons.AB_OK);
				DelScreenMask(sm);
				OnAnimationCompleted();
				return false;
			}
			if (cutSection.StartValue != myLeft)
			{
				OnAnimationStarted();
				sm.StartLeftFlashTimeline();
				sm.StartRightFlashTimeline();
				if (!silent)
					UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, moveMsg, AlertDialog.AlertButtons.AB_OK);
				double leftEdge = ValueToPlaybackPos(cutSection.StartValue);
				double orgLeftEdge = leftEdge;
				// Moving the pivot to the right edge makes the left edge the movable side. The
				// drag then goes from the current left position to the valid one, and if
				// AjustScreenMasks clamps the target, the edge cannot be placed and the mask is
				// deleted.
				MoveCenterToRight(sm);
				if (!AjustScreenMasks(sm, ValueToPlaybackPos(myLeft), ref leftEdge) || leftEdge != orgLeftEdge)
				{
					if (!silent)
						UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, adjustFailed, AlertDialog.AlertButtons.AB_OK);
					sm.EndLeftFlashTimeline();
					sm.EndRightFlashTimeline();
					DelScreenMask(sm);
					OnAnimationCompleted();
					return false;
				}
				sm.EndLeftFlashTimeline();
				sm.EndRightFlashTimeline();
				OnAnimationCompleted();
			}
			if (cutSection.EndValue != myRight)
			{
				OnAnimationStarted();
				sm.StartLeftFlashTimeline();
				sm.StartRightFlashTimeline();
				if (!silent)
					UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, moveMsg, AlertDialog.AlertButtons.AB_OK);
				double rightEdge = ValueToPlaybackPos(cutSection.EndValue);
				double orgRightEdge = rightEdge;
				// The mirror case: the pivot goes to the left edge so the right edge can be
				// dragged to the valid end value. A failed or clamped drag deletes the mask.
				MoveCenterToLeft(sm);
				if (!AjustScreenMasks(sm, ValueToPlaybackPos(myRight), ref orgRightEdge) || rightEdge != orgRightEdge)
				{
					if (!silent)
						UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, adjustFailed, AlertDialog.AlertButtons.AB_OK);
					sm.EndLeftFlashTimeline();
					sm.EndRightFlashTimeline();
					DelScreenMask(sm);
					OnAnimationCompleted();
					return false;
				}
				sm.EndLeftFlashTimeline();
				sm.EndRightFlashTimeline();
				OnAnimationCompleted();
			}
			return true;
		}
		// Check if a cutsection is valid, return false if out of range or too close to another.
		// New cutsection range value also be set
		protected virtual CutSectionValue GetValidCutSection(SimpleScreenMaskControl sm, out string errMsg)
		{
			SimpleScreenMaskControl previousScreen = GetPreviousScreenMask(sm);
			SimpleScreenMaskControl nextScreen = GetNextScreenMask(sm);
			double myLeft = PlaybackPosToValue(GetLeftEdgePosition(sm));
			double myRight = PlaybackPosToValue(GetRightEdgePosition(sm));
			double left = myLeft;
			double right = myRight;
			errMsg = string.Empty;
			// Left edge
			if (previousScreen == null)
			{
				// Applies to the first mask only. If it does not start exactly at Minimum but ends
				// within the distance of it, its end is pushed out. For example, with Minimum 0
				// and distance 10, a mask at 3..7 gets end 10.
				if (myLeft != Minimum && myRight - Minimum < this.ValidValueDistance)
				{
					right = Minimum + this.ValidValueDistance;
					errMsg = string.Format(Application.Current.Resources["Warning_TooCloseToBegin"] as string, this.ValidValueDistance);
				}
			}
			// Right edge
			if (nextScreen != null)
			{
				double nextLeft = PlaybackPosToValue(GetLeftEdgePosition(nextScreen));
				// Two-pixel error is acceptable
				if (nextLeft - right > 1 && nextLeft - right < this.ValidValueDistance + 2)
				{
					right = nextLeft - this.ValidValueDistance - 2;
					errMsg = string.Format(Application.Current.Resources["Warning_TooClose"] as string, this.ValidValueDistance);
				}
			}
			// Left edge
			if (previousScreen != null)
			{
				double preRight = PlaybackPosToValue(GetRightEdgePosition(previousScreen));
				// The same rule on the left side against the previous mask. For example, with
				// previous right 30, start 35 and distance 10, the start becomes 42.
				if (myLeft - preRight > 1 && myLeft - preRight < this.ValidValueDistance + 2)
				{
					left = preRight + this.ValidValueDistance + 2;
					errMsg = string.Format(Application.Current.Resources["Warning_TooClose"] as string, this.ValidValueDistance);
				}
			}
			// Right edge
			if (nextScreen == null)
			{
				// Applies to the last mask only. An end inside the final distance but not exactly
				// at Maximum is pulled back. For example, with Maximum 1000, an end of 995 becomes
				// 990.
				if (myRight != Maximum && myRight > Maximum - this.ValidValueDistance)
				{
					right = Maximum - this.ValidValueDistance;
					errMsg = string.Format(Application.Current.Resources["Warning_TooCloseToEnd"] as string, this.ValidValueDistance);
				}
			}

			return new CutSectionValue(left, right);
		}

		protected override void UpdateMaxMin()
		{
			OnAnimationStarted();
			// Running animations are stopped first, because the masks they target are about to be
			// discarded and rebuilt.
			if (_AnimationClockList.Count > 0)
			{
				StopAnimation();
			}
			UpdateCutSections();
			OnAnimationCompleted();
		}

		// Does not move when at same position
		protected override void PlaybackBgBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			double newPos = Mouse.GetPosition(PlaybackCanvas).X;
			double oldPos = System.Windows.Controls.Canvas.GetLeft(this.PlayheadThumb);
			if (newPos == oldPos)
				return;
			// Holding Shift keeps the current cut active, so the click moves the cutting edge
			// instead of only moving the playhead.
			if (!Keyboard.IsKeyDown(Key.LeftShift) && !Keyboard.IsKeyDown(Key.RightShift))
				EndCutting();
			// The returned position can differ from the click if an active cut clamps it, so the
			// value change is raised with the actual position.
			newPos = PlayheadPosChanged(oldPos, newPos);
			if (oldPos != newPos)
				OnValueChanged(PlaybackPosToValue(oldPos), PlaybackPosToValue(newPos));
			e.Handled = true;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// The neighbours on each side are given each other as limits, so both can now grow into
		/// the freed space. Returns false when the mask is not in the list.
		/// </summary>
		protected bool DelScreenMask(SimpleScreenMaskControl sm)
		{
			LinkedListNode<SimpleScreenMaskControl> ScreenMask = _ScreenMasks.Find(sm);
			if (ScreenMask == null)
			{
				return false;
			}
			SimpleScreenMaskControl PreScreen = GetPreviousScreenMask(sm);
			SimpleScreenMaskControl NextScreen = GetNextScreenMask(sm);
			// Delete
			if (PreScreen != null)
			{
				AjustRightMaxRange(PreScreen, NextScreen);
			}
			if (NextScreen != null)
			{
				AjustLeftMaxRange(NextScreen, PreScreen);
			}
			PlaybackCanvas.Children.Remove(sm);
			_ScreenMasks.Remove(sm);
			PlaybackCanvas.Focusable = true;
			PlaybackCanvas.Focus();
			return true;
		}

		// Select cutsection under playhead, or create new
		// if cutsection exists, then start resize mask,
		// else, create new mask
		protected bool NeworSelCutSectionAtPlayheadPos()
		{
			double myPos = System.Windows.Controls.Canvas.GetLeft(this.PlayheadThumb);
			// Get Screen under the corrsor
			SimpleScreenMaskControl sm = GetScreenMaskByValue(PlaybackPosToValue(myPos));
			// If no screen under the cursor, then create new screen
			if (sm == null)
			{
				// NewCutSection also sets _CurrentScreenMask, so the snapshot below is taken from
				// the new mask.
				sm = NewCutSection(myPos, _ScreenMaskType);
				// Update the IsOnCut property
				SetIsOnCut();
				// Fail to create new screen because remove range is too long
				if (sm == null)
				{
					return false;
				}
				_New = true;
				_NewBatchUndoRedo = new BatchUndoRedo();
				// Append undo/redo command for this new screen
				CutSectionValue newCutSection = GetCutSectionFromScreenMask(sm);
				// The append command is built from the zero-width mask, so undoing the batch can
				// locate and delete it by its midpoint.
				_NewBatchUndoRedo.AddUndoRedo(new AppendCutSectionUndoRedo(newCutSection, _ScreenMaskType, AddCutSectionWithoutUndoRedo, DeleteCutSectionWithoutUndoRedo));
				StartChangeRangeUndoRedo(_CurrentScreenMask);
			}
			else
			{
				SelectScreenMask(sm, myPos - sm.CenterPosition);
				_ResizeMove = true;
				StartChangeRangeUndoRedo(_CurrentScreenMask);
			}
			_CurrentScreenMask = sm;
			// Focus on this new/selected screen
			this.PlaybackCanvas.Focusable = false;
			_CurrentScreenMask.Focus();
			return true;
		}

		// Create new cutsection
		protected SimpleScreenMaskControl NewCutSection(double Position, ScreenMaskType type)
		{
			SimpleScreenMaskControl sm = new SimpleScreenMaskControl();
			sm.Type = type;
			int index = 0;
			// Children are kept sorted by Type, and the new mask is placed before the first child
			// of a higher type, which sets its stacking order. The loop reads Type from every
			// child, so it relies on the canvas holding only masks.
			for (; index < this.PlaybackCanvas.Children.Count; index++)
			{
				if (type < (this.PlaybackCanvas.Children[index] as SimpleScreenMaskControl).Type)
					break;
			}
			this.PlaybackCanvas.Children.Insert(index, sm);
			Canvas.SetLeft(sm, Position);
			sm.CenterPosition = Position;
			// A new mask has zero width at Position. StepFrequency takes the current
			// pixels-per-value so its steps match one value.
			sm.MinLeftRange = 0;
			sm.MinRightRange = 0;
			sm.StepFrequency = WidthPerValue;
			Binding heihtBinding = new Binding("ActualHeight");
			heihtBinding.Source = PlaybackCanvas;
			sm.SetBinding(SimpleScreenMaskControl.HeightProperty, heihtBinding);

			// Drag limits are set only against neighbours of the same type, so masks of other
			// types do not restrict it.
			SimpleScreenMaskControl preControl = GetScreenMaskBeforePosition(Position, type);
			SimpleScreenMaskControl postControl = GetScreenMaskAfterPosition(Position, type);
			AjustLeftMaxRange(sm, preControl);
			if (preControl != null)
			{
				AjustRightMaxRange(preControl, sm);
			}
			AjustRightMaxRange(sm, postControl);
			if (postControl != null)
			{
				AjustLeftMaxRange(postControl, sm);
			}
			// List placement, unlike the limits, considers masks of every type, so the list stays
			// in position order.
			preControl = GetScreenMaskBeforePosition(Position, ScreenMaskType.Unknown);
			postControl = GetScreenMaskAfterPosition(Position, ScreenMaskType.Unknown);
			if (preControl == null)
				_ScreenMasks.AddFirst(sm);
			else
			{
				LinkedListNode<SimpleScreenMaskControl> node = _ScreenMasks.Find(preControl);
				_ScreenMasks.AddAfter(node, sm);
			}
			// A plugin may init something
			InitScreenMask(sm);
			_CurrentScreenMask = sm;
			return sm;
		}
		// Initialize new screen mask. A plugin may override this method to get something done
		protected virtual void InitScreenMask(SimpleScreenMaskControl screenMask)
		{
		}
		// Get cutsection from screenmask
		protected CutSectionValue GetCutSectionFromScreenMask(SimpleScreenMaskControl screenMask)
		{
			CutSectionValue cutSection;
			cutSection.StartValue = PlaybackPosToValue(GetLeftEdgePosition(screenMask));
			cutSection.EndValue = PlaybackPosToValue(GetRightEdgePosition(screenMask));
			return cutSection;
		}
		// Clear canvas and screen list
		protected virtual void ClearScreenMasks()
		{
			// All canvas children are removed, not just masks; _ScreenMasks is cleared to match.
			PlaybackCanvas.Children.Clear();
			_ScreenMasks.Clear();
		}
		// For sliderControl, generate screenmask with cutsections
		// and set IsOnCut property
		protected virtual void UpdateCutSections()
		{
			CutSectionValue[] sections;
			if (_Cutting)
			{
				sections = ScreenMasksToCutSections();
			}
			else if (!IsDirty)
			{
				sections = _CutSections;
			}
			else
			{
				sections = ScreenMasksToCutSections();
			}
			if (sections != null)
			{
				bool wasLeft = false;
				// Get posision for current screenmask
				if (_Cutting)
				{
					double playheadLeft = Canvas.GetLeft(this.PlayheadThumb);
					double center = GetLeftEdgePosition(_CurrentScreenMask)
							+ (_CurrentScreenMask.CurrentLeftRange + _CurrentScreenMask.CurrentRightRange) / 2;
					// This records which side of the current mask the playhead is on, so the same
					// edge stays movable after the rebuild.
					wasLeft = playheadLeft < center;
				}
				// The range is inclusive, so there are Maximum-Minimum+1 values. For example, a
				// width of 800 with range 0..399 gives 2 pixels per value.
				_WidthPerValue = PlaybackBgBorder.ActualWidth / (Maximum - Minimum + 1);
				UpdateScreenMasks(sections);

				if (_Cutting)
				{
					// Set current mask. since the masks has been cleared and generated we need to get it.
					_CurrentScreenMask = GetScreenMaskByValue(Value);
					if (_CurrentScreenMask != null)
					{
						if (wasLeft)
						{
							_CurrentScreenMask.CenterPosition = MoveCenterToRight(_CurrentScreenMask);
						}
						else
						{
							_CurrentScreenMask.CenterPosition = MoveCenterToLeft(_CurrentScreenMask);
						}
						_CurrentScreenMask.IsGlowing = true;
					}
				}
			}
			// Recomputed here too, because when there are no sections the branch above is skipped.
			_WidthPerValue = PlaybackBgBorder.ActualWidth / (Maximum - Minimum + 1);
			// Fix playhead mismatch caused by 2px bg-image meaningless space.
			SetNewValueInternal(ValueToPlaybackPos(Value));
			PlaybackCanvas.UpdateLayout();
			SetIsOnCut();
		}

		// The width in value of cutsection
		protected double GetCutSectionValueWidth(CutSectionValue sec)
		{
			// Inclusive of both ends. For example, 10..19 is 10 values wide.
			return sec.EndValue - sec.StartValue + 1;
		}

		protected double GetLeftEdgePosition(SimpleScreenMaskControl sm)
		{
			// Canvas.Left of a mask is its pivot; each edge lies CurrentLeftRange before it or
			// CurrentRightRange after it.
			return Canvas.GetLeft(sm) - sm.CurrentLeftRange;
		}

		protected double GetRightEdgePosition(SimpleScreenMaskControl sm)
		{
			return Canvas.GetLeft(sm) + sm.CurrentRightRange;
		}

		protected double GetValueWidth(SimpleScreenMaskControl sm)
		{
			return PlaybackPosToValue(GetRightEdgePosition(sm)) - PlaybackPosToValue(GetLeftEdgePosition(sm)) + 1;
		}

		protected double GetPositionWidth(SimpleScreenMaskControl sm)
		{
			return Math.Abs(sm.CurrentRightRange + sm.CurrentLeftRange);
		}

		/// <summary>
		/// While cutting, moving the playhead drags the current mask's edge. AjustScreenMasks may
		/// clamp newPos, and the clamped value is what gets stored and returned.
		/// </summary>
		protected override double PlayheadPosChanged(double oldPos, double newPos)
		{
			if (newPos == oldPos)
			{
				return oldPos;
			}
			bool finalRst = true;
			// When cutting, the current slider and playhead can not move to other screens
			if (_Cutting)
			{
				finalRst = AjustScreenMasks(_CurrentScreenMask, oldPos, ref newPos);
			}
			if (oldPos != newPos)
			{
				SetNewValueInternal(newPos);
			}
			SetIsOnCut();
			return newPos;
		}

		// Narrow and push other screens
		// Ajust the newPos if needed and update other screens
		protected bool AjustScreenMasks(SimpleScreenMaskControl ScreenMask, double oldPos, ref double newPos)
		{
			if (ScreenMask == null)
			{
				return false;
			}

			SimpleScreenMaskControl NextScreen = GetNextScreenMask(ScreenMask);
			SimpleScreenMaskControl PreScreen = GetPreviousScreenMask(ScreenMask);
			double center = Canvas.GetLeft(ScreenMask);
			// Go across the center
			// left->right
			if (oldPos > center && newPos < center)
			{
				ScreenMask.InCreaseRightRange(-ScreenMask.CurrentRightRange);
				AjustLeftMaxRange(ScreenMask, PreScreen);
				AjustRightMaxRange(ScreenMask, NextScreen);
				return this.AjustScreenMasks(ScreenMask, center, ref newPos);
			}
			// right->left
			else if (oldPos < center && newPos > center)
			{
				ScreenMask.IncreaseLeftRange(-ScreenMask.CurrentLeftRange);
				AjustLeftMaxRange(ScreenMask, PreScreen);
				AjustRightMaxRange(ScreenMask, NextScreen);
				return this.AjustScreenMasks(ScreenMask, center, ref newPos);
			}
			else
			{
				// Past the limit, the position is clamped and converted to a value, and the exceed
				// event reports it. PlayheadPosChanged is then called again with the snapped
				// position, which lies within range, so the recursion ends there.
				if (DoubleValueMoreThan(newPos, center + ScreenMask.MaxRightRange))
				{
					newPos = center + ScreenMask.MaxRightRange;
					double pos = PlaybackPosToValue(newPos);
					OnPlayheadExceedCutRange(ExceedDirection.ExceedRightEdge, pos);
					return oldPos != PlayheadPosChanged(oldPos, ValueToPlaybackPos(pos));
				}
				else if (DoubleValueLessThan(newPos, center - ScreenMask.MaxLeftRange))
				{
					newPos = center - ScreenMask.MaxLeftRange;
					double pos = PlaybackPosToValue(newPos);
					OnPlayheadExceedCutRange(ExceedDirection.ExceedLeftEdge, pos);
					return oldPos != PlayheadPosChanged(oldPos, ValueToPlaybackPos(pos));
				}
				else
				{
					// Within limits, the side the playhead is on grows or shrinks by the move
					// distance. The facing neighbour's limit is updated because this edge is its
					// new boundary.
					if (center < newPos)
					{
						ScreenMask.InCreaseRightRange(newPos - oldPos);
						if (NextScreen != null)
							AjustLeftMaxRange(NextScreen, ScreenMask);
						AjustLeftEdge(ScreenMask);
					}
					else
					{
						ScreenMask.IncreaseLeftRange(oldPos - newPos);
						if (PreScreen != null)
							AjustRightMaxRange(PreScreen, ScreenMask);
						AjustRightEdge(ScreenMask);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Moves the pivot to the left edge and turns the whole width into right range, so later
		/// drags move the right edge. For example, pivot 100 with left 20 and right 30 becomes
		/// pivot 80 with left 0 and right 50. Limits are measured from the pivot, so they are
		/// recomputed both before and after the ranges change.
		/// </summary>
		protected double MoveCenterToLeft(SimpleScreenMaskControl ScreenMask)
		{
			SimpleScreenMaskControl PreControl = GetPreviousScreenMask(ScreenMask);
			SimpleScreenMaskControl NextControl = GetNextScreenMask(ScreenMask);
			double center = Canvas.GetLeft(ScreenMask);
			if (ScreenMask.CurrentLeftRange == 0)
				return center;
			// Save data
			double oldLeftRange = ScreenMask.CurrentLeftRange;
			double oldRightRange = ScreenMask.CurrentRightRange;
			// Set center
			center -= ScreenMask.CurrentLeftRange;
			Canvas.SetLeft(ScreenMask, center);
			AjustLeftMaxRange(ScreenMask, PreControl);
			AjustRightMaxRange(ScreenMask, NextControl);
			// Set left and right range
			ScreenMask.IncreaseLeftRange(-oldLeftRange);
			ScreenMask.InCreaseRightRange(-oldRightRange);
			ScreenMask.InCreaseRightRange(oldLeftRange + oldRightRange);
			AjustLeftMaxRange(ScreenMask, PreControl);
			AjustRightMaxRange(ScreenMask, NextControl);
			return center;
		}

		/// <summary>
		/// Mirror of MoveCenterToLeft. For example, pivot 100 with left 20 and right 30 becomes
		/// pivot 130 with left 50 and right 0. With no right range it returns the pivot unchanged.
		/// </summary>
		protected double MoveCenterToRight(SimpleScreenMaskControl ScreenMask)
		{
			SimpleScreenMaskControl PreControl = GetPreviousScreenMask(ScreenMask);
			SimpleScreenMaskControl NextControl = GetNextScreenMask(ScreenMask);
			double center = Canvas.GetLeft(ScreenMask);
			double oldRightRange = ScreenMask.CurrentRightRange;
			if (ScreenMask.CurrentRightRange == 0)
				return center;
			// Save data
			double oldLeftRange = ScreenMask.CurrentLeftRange;
			// Set center
			center += ScreenMask.CurrentRightRange;
			Canvas.SetLeft(ScreenMask, center);
			AjustLeftMaxRange(ScreenMask, PreControl);
			AjustRightMaxRange(ScreenMask, NextControl);
			// Set left and right range
			ScreenMask.IncreaseLeftRange(-oldLeftRange);
			ScreenMask.InCreaseRightRange(-oldRightRange);
			ScreenMask.IncreaseLeftRange(oldLeftRange + oldRightRange);
			AjustLeftMaxRange(ScreenMask, PreControl);
			AjustRightMaxRange(ScreenMask, NextControl);
			return center;
		}

		// Set left max movement range
		protected virtual void AjustLeftMaxRange(SimpleScreenMaskControl ScreenMask, SimpleScreenMaskControl PreScreen)
		{
			// The limit stops one value past the previous mask's right edge, snapped through value
			// conversion, so masks never share a value. With no previous mask it is canvas x 0.
			// Negative results are floored at 0.
			if (PreScreen != null)
				ScreenMask.MaxLeftRange = Canvas.GetLeft(ScreenMask) - ValueToPlaybackPos(PlaybackPosToValue(GetRightEdgePosition(PreScreen)) + 1);
			else
				ScreenMask.MaxLeftRange = Canvas.GetLeft(ScreenMask);
			if (ScreenMask.MaxLeftRange < 0)
				ScreenMask.MaxLeftRange = 0;
		}

		// Set right max movement range
		protected virtual void AjustRightMaxRange(SimpleScreenMaskControl ScreenMask, SimpleScreenMaskControl NextScreen)
		{
			// The limit stops one value before the next mask's left edge, or at the position of
			// Maximum when there is none. It is also floored at 0.
			if (NextScreen != null)
				ScreenMask.MaxRightRange = ValueToPlaybackPos(PlaybackPosToValue(GetLeftEdgePosition(NextScreen)) - 1) - Canvas.GetLeft(ScreenMask);
			else
				ScreenMask.MaxRightRange = ValueToPlaybackPos(Maximum) - Canvas.GetLeft(ScreenMask);
			if (ScreenMask.MaxRightRange < 0)
				ScreenMask.MaxRightRange = 0;

		}
		// If screen mask is on left border
		protected void AjustLeftEdge(SimpleScreenMaskControl sm)
		{
			// The canvas's own Left is its scroll offset, usually 0 or negative. For example, with
			// offset -200 and a left edge at 150, the edge is out of view, so the offset becomes
			// -150 and the edge sits at the view's left side.
			if (Canvas.GetLeft(sm)- sm.CurrentLeftRange < -Canvas.GetLeft(PlaybackCanvas))
			{
				SetPlaybackCanvasPos(sm.CurrentLeftRange - Canvas.GetLeft(sm));
			}
			// When the left edge is beyond the right side of the view, the canvas scrolls so the
			// edge lands at the view's right side.
			if (Canvas.GetLeft(sm) + Canvas.GetLeft(PlaybackCanvas) - PlaybackBgBorder.ActualWidth > sm.CurrentLeftRange)
			{
				
				SetPlaybackCanvasPos(sm.CurrentLeftRange + PlaybackBgBorder.ActualWidth - Canvas.GetLeft(sm));
			}
		}
		// If screen mask is on right border
		protected void AjustRightEdge(SimpleScreenMaskControl sm)
		{
			// Scrolls so that a right edge past the view's right side lands exactly on it, and so
			// that one left of the view lands at its left side.
			if (Canvas.GetLeft(sm) + sm.CurrentRightRange> PlaybackBgBorder.ActualWidth - Canvas.GetLeft(PlaybackCanvas))
			{
				SetPlaybackCanvasPos(PlaybackBgBorder.ActualWidth - Canvas.GetLeft(sm) - sm.CurrentRightRange);
			}
			if (Canvas.GetLeft(sm) + sm.CurrentRightRange < - Canvas.GetLeft(PlaybackCanvas))
			{
				SetPlaybackCanvasPos(-sm.CurrentRightRange - Canvas.GetLeft(sm));
			}
		}

		private void SetPlaybackCanvasPos(double newPos)
		{
			Canvas.SetLeft(this.PlaybackCanvas, newPos);
		}

		protected SimpleScreenMaskControl GetNextScreenMask(SimpleScreenMaskControl sm)
		{
			// Both neighbour lookups search the list linearly and return null for a mask not in
			// the list or at either end.
			LinkedListNode<SimpleScreenMaskControl> ScreenMask = _ScreenMasks.Find(sm);
			if (ScreenMask == null)
			{
				return null;
			}
			if (ScreenMask.Next == null)
			{
				return null;
			}
			return ScreenMask.Next.Value;
		}

		protected SimpleScreenMaskControl GetPreviousScreenMask(SimpleScreenMaskControl sm)
		{
			LinkedListNode<SimpleScreenMaskControl> ScreenMask = _ScreenMasks.Find(sm);
			if (ScreenMask == null)
			{
				return null;
			}
			if (ScreenMask.Previous == null)
			{
				return null;
			}
			return ScreenMask.Previous.Value;
		}
		// Is there an screenmask at the position
		protected SimpleScreenMaskControl GetScreenMaskByPosition(double Position)
		{
			// Returns the first mask whose pixel span contains Position, edges included.
			for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null; sm = sm.Next)
			{
				double center = Canvas.GetLeft(sm.Value);
				// left pos
				if (center - Position >= 0 && center - Position <= sm.Value.CurrentLeftRange)
				{
					return sm.Value;
				}

				// right pos
				if (Position - center >= 0 && Position - center <= sm.Value.CurrentRightRange)
				{
					return sm.Value;
				}
			}
			return null;
		}

		protected SimpleScreenMaskControl GetScreenMaskByValue(double value)
		{
			// Unknown matches masks of any type.
			return GetScreenMaskByValue(value, ScreenMaskType.Unknown);
		}

		protected SimpleScreenMaskControl GetScreenMaskByValue(double value, ScreenMaskType type)
		{
			for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null; sm = sm.Next)
			{
				double left = PlaybackPosToValue(GetLeftEdgePosition(sm.Value));
				double right = PlaybackPosToValue(GetRightEdgePosition(sm.Value));
				// Both ends are inclusive, and the first match in list order wins.
				if (value >= left && value <= right)
				{
					if (type == sm.Value.Type || type == ScreenMaskType.Unknown)
						return sm.Value;
				}
			}
			return null;
		}
		// Get screenmask under the mouse
		protected SimpleScreenMaskControl GetScreenMaskUnderMouse()
		{
			// Walks children from last to first, so the topmost mask under the pointer is found
			// first. Non-mask children are skipped.
			for (int i = PlaybackCanvas.Children.Count - 1; i >= 0; i--)
			{
				SimpleScreenMaskControl sm = PlaybackCanvas.Children[i] as SimpleScreenMaskControl;
				if (sm != null)
				{
					Point pt = Mouse.GetPosition(sm);
					HitTestResult hitTestResult = VisualTreeHelper.HitTest(sm, pt);
					if (hitTestResult != null)
						return sm;
				}
			}
			return null;
		}


		// Is there an screenmask before the position and of the type
		// Return null if no such mask found
		protected SimpleScreenMaskControl GetScreenMaskBeforePosition(double dbPos, ScreenMaskType type)
		{
			SimpleScreenMaskControl rstMask = null;
			for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null; sm = sm.Next)
			{
				if (type != ScreenMaskType.Unknown && sm.Value.Type != type)
				{
					continue;
				}
				double center = Canvas.GetLeft(sm.Value);
				// Matches masks whose right edge is strictly before dbPos. Because the list is
				// ordered, the last match is the nearest one before it.
				if (dbPos - center >= 0 && dbPos - center > sm.Value.CurrentRightRange)
				{
					rstMask = sm.Value;
				}
			}
			return rstMask;
		}

		// Is there an screenmask after the position and of the type
		// Return null if no such mask found
		protected SimpleScreenMaskControl GetScreenMaskAfterPosition(double dbPos, ScreenMaskType type)
		{
			for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null; sm = sm.Next)
			{
				if (type != ScreenMaskType.Unknown && sm.Value.Type != type)
				{
					continue;
				}
				double center = Canvas.GetLeft(sm.Value);
				// Matches masks whose left edge is strictly after dbPos; the first match in list
				// order is the nearest one after it.
				if (center - dbPos >= 0 && center - dbPos > sm.Value.CurrentLeftRange)
				{
					return sm.Value;
				}
			}
			return null;
		}
		// Get screenmaks between two position
		// Used for clear screen masks
		protected SimpleScreenMaskControl[] GetScreenMasksBetween(double startPos, double endPos)
		{
			double center = 0;
			List<SimpleScreenMaskControl> screenMasks = new List<SimpleScreenMaskControl>();
			for (LinkedListNode<SimpleScreenMaskControl> sm = _ScreenMasks.First; sm != null; sm = sm.Next)
			{
				// Uses the CenterPosition property rather than Canvas.Left. A mask is kept unless
				// it lies wholly before startPos or wholly after endPos, so partial overlaps are
				// included.
				center = sm.Value.CenterPosition;
				// left
				if (startPos - center > 0 && startPos - center > sm.Value.CurrentRightRange)
				{
					continue;
				}

				// right
				if (center - endPos > 0 && center - endPos > sm.Value.CurrentLeftRange)
				{
					continue;
				}
				screenMasks.Add(sm.Value);
			}
			return screenMasks.ToArray();
		}

		// Select a cutsection
		protected void SelectScreenMask(SimpleScreenMaskControl sm, double x)
		{
			double newPos;
			double localX = x;
			// x is the offset from the pivot. A negative offset is turned into a distance from the
			// left edge. For example, left 20, right 30 and x -15 give 5, which is under half of
			// 50, so the left edge is chosen.
			if (localX < 0)
			{
				localX += sm.CurrentLeftRange;
			}
			// Near the left edge, the pivot moves to the right edge so the left edge becomes
			// draggable, and vice versa.
			if (localX < (sm.CurrentLeftRange + sm.CurrentRightRange) / 2)
			{
				newPos = GetLeftEdgePosition(sm);
				sm.CenterPosition = MoveCenterToRight(sm);
			}
			else
			{
				newPos = GetRightEdgePosition(sm);
				sm.CenterPosition = MoveCenterToLeft(sm);
			}
			if (sm != _CurrentScreenMask)
			{
				// Selecting a different mask commits the cut in progress on the old one before the
				// playhead jumps.
				this.EndCutting();
			}
			SetNewValueInternal(newPos);
			SetIsOnCut();
			// Value still holds the old value here, so the event carries the old and new values.
			OnValueChanged(Value, PlaybackPosToValue(newPos));
			this.PlaybackCanvas.Focusable = false;
			sm.Focusable = true;
			sm.Focus();
			_CurrentScreenMask = sm;
		}
		#endregion // Private methods
	}
}
