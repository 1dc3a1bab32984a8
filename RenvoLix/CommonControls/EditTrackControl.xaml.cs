/*
 * Implements a WPF track control on which sections of a playback timeline are marked by
 * screen-mask controls that can be clicked, dragged whole or dragged by their edges. Mouse
 * movement over the background picks a popup target: either the mask under the pointer or the bare
 * playback canvas. A 300 ms timer then opens a button popup on that target, and clicking the
 * button runs ExecutePopup. Dragging a whole mask runs DragStarted (ends cutting and opens an undo
 * record), DragDelta (clamps and moves the mask, updating its neighbours' ranges) and
 * DragCompleted (corrects the range and stores the undo step). The derived delete track labels the
 * popup Delete or Restore, adds or restores deleted sections, and hides edge thumbs when the gap
 * between two masks is too narrow for them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RenvoLix.Utilities;
using RenvoLix.Model;

namespace RenvoLix.CommonControls
{
    internal class EditTrackControl : TrackControlWithCutSection
    {
        /// <summary>
        /// The mask being dragged whole, set in DragStarted and cleared in DragCompleted. DragDelta
        /// and DragCompleted ignore events while it is null, and DragDelta also ignores events from
        /// any other mask.
        /// </summary>
        private SimpleScreenMaskControl _DragingScreenMask = null;

        public EditTrackControl()
        {
            // InitPopup is virtual and is called here, so an override runs before the body of a
            // derived constructor.
            InitPopup();
        }

        #region PreviewValue

        /// <summary>
        /// 取得播放锁指示杆的播放位置（考虑到了删除区间）
        /// </summary>
        /// <param name="cutSections"></param>
        /// <returns></returns>
        public double GetPreviewValue(CutSectionValue[] cutSections)
        {
            double returnVal = Value;
            // The loop assumes cutSections is sorted by start. It subtracts the width of every
            // section lying wholly before Value and stops at the first section that does not.
            // Example: Value 50 with sections [10,20] and [40,60], where the first section's width
            // is 10: 50 >= 20 subtracts 10. The second section breaks the loop, after subtracting
            // 50-40=10 if IsOnCut, giving 30.
            for (int i = 0; i < cutSections.Length; i++)
            {
                if (Value >= cutSections[i].EndValue)
                {
                    returnVal -= GetCutSectionValueWidth(cutSections[i]);
                }
                else
                {
                    // Only while cutting is a playhead inside a section clamped to that section's
                    // start. Otherwise its position inside the section is kept.
                    if (IsOnCut && Value > cutSections[i].StartValue && Value < cutSections[i].EndValue)
                    {
                        returnVal -= (Value - cutSections[i].StartValue);
                    }
                    break;
                }
            }

            return returnVal;
        }
        #endregion                        

        #region Popup Control
        /// <summary>
        /// Element the popup belongs to: the mask under the pointer, PlaybackCanvas, or null right
        /// after the pointer enters the background. ExecutePopup in the derived class reads it to
        /// decide between restore and delete.
        /// </summary>
        protected UIElement _PopupTarget = null;        

        protected virtual void InitPopup()
        {
            // The timer is started only when the target changes, so the popup opens 300 ms after
            // the pointer reaches a new mask or gap. Further movement over the same target does
            // not delay it.
            _PopupShowTimer.Interval = TimeSpan.FromMilliseconds(300.0);
            _PopupShowTimer.Tick += new EventHandler(_PopupShowTimer_Tick);
            PlaybackBgBorder.MouseMove += new MouseEventHandler(PlaybackBgBorder_MouseMove);
            PlaybackBgBorder.MouseEnter += new MouseEventHandler(PlaybackBgBorder_MouseEnter);
            PlaybackBgBorder.MouseLeave += new MouseEventHandler(PlaybackBgBorder_MouseLeave);
            TrackPopup.MouseEnter += new MouseEventHandler(TrackPopup_MouseEnter);
            TrackPopup.MouseLeave += new MouseEventHandler(TrackPopup_MouseLeave);
            PopupButton.Click += new RoutedEventHandler(PopupButton_Click);
        }

        private void _PopupShowTimer_Tick(object sender, EventArgs e)
        {
            ShowPopup();
            // Stopping after the first tick makes each target change show the popup at most once.
            _PopupShowTimer.Stop();
        }

        /// <summary>
        /// 只刷新 pop 的位置，不用去管它光标是什么时候离开的(_PopupTarget 的变化不管)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlaybackBgBorder_MouseMove(object sender, MouseEventArgs e)
        {
            //  保证鼠标知识在当前区域内有效
            Point diplayPos = Mouse.GetPosition(ScrollCanvas);
            if (diplayPos.X < 0 || diplayPos.Y < 0 || diplayPos.X > ScrollCanvas.ActualWidth || diplayPos.Y > ScrollCanvas.ActualHeight)
            {
                return;
            }                  

            // When no mask is under the pointer, the canvas itself becomes the target. That makes
            // the popup act on the free gap between masks.
            SimpleScreenMaskControl sm = GetScreenMaskUnderMouse();
            UIElement newPopupTarget = sm != null ? sm as UIElement : PlaybackCanvas;
            if (newPopupTarget != _PopupTarget)
            {
                // A change hides the popup left on the old target and restarts the delay for the
                // new one.
                _PopupTarget = newPopupTarget;
                HidePopup();
                _PopupShowTimer.Start();                
            }            
        }

        private void PlaybackBgBorder_MouseEnter(object sender, MouseEventArgs e)
        {            
            // Clearing the target makes the first move after entry count as a change, so the popup
            // is scheduled again even over the target it left.
            _PopupTarget = null;
        }

        private void PlaybackBgBorder_MouseLeave(object sender, MouseEventArgs e)
        {
            // When the pointer left the background by moving onto the popup button, the popup
            // stays open so it can be clicked.
            if (!PopupButton.IsMouseOver)
            {
                _PopupShowTimer.Stop();
                HidePopup();
            }
        }        

        protected void TrackPopup_MouseEnter(object sender, MouseEventArgs e)
        {
            // Cancels a pending show so the popup is not re-placed while the pointer is on it.
            _PopupShowTimer.Stop();
        }

        protected void TrackPopup_MouseLeave(object sender, MouseEventArgs e)
        {
            //  离开 popup 时结束一切
            _PopupShowTimer.Stop();
            HidePopup();
        }        

        protected void PopupButton_Click(object sender, RoutedEventArgs e)
        {
            // The action runs before hiding, while _PopupTarget still names the element the button
            // acted on.
            ExecutePopup();
            HidePopup();
        }

        private void ShowPopup()
        {            
            // A null target (pointer entered but has not moved yet) shows nothing.
            if (_PopupTarget == null)
                return;            
            ShowPopupOnTarget();
        }

        private void HidePopup()
        {
            if (TrackPopup.IsOpen)
            {
                TrackPopup.IsOpen = false;
            }
        }

        protected void ShowPopupOnTarget()
        {
            // Any target other than a mask or PlaybackCanvas opens no popup.
            if (_PopupTarget is SimpleScreenMaskControl)
            {
                ShowPopupOnScreenMask(_PopupTarget as SimpleScreenMaskControl);
            }
            else if (_PopupTarget == PlaybackCanvas)
            {
                ShowPopupOnPlaybackGrid();
            }
        }

        protected virtual void ShowPopupOnScreenMask(SimpleScreenMaskControl sm)
        {            
            TrackPopup.PlacementTarget = sm;
            TrackPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            // The mask's centre is computed in PlaybackCanvas coordinates and mapped through
            // screen coordinates into the mask's own space. The offsets are measured from the
            // PlacementTarget, which is the mask.
            Point aimPos = new Point((GetLeftEdgePosition(sm) + GetRightEdgePosition(sm)) / 2, 0);
            Point temp = PlaybackCanvas.PointToScreen(aimPos);
            Point temp1 = sm.PointFromScreen(temp);
            TrackPopup.HorizontalOffset = temp1.X - PopupButton.Width / 2;
            // With Bottom placement the popup's top sits on the target's lower edge; raising it by
            // half the button height makes the button straddle that edge.
            TrackPopup.VerticalOffset = -PopupButton.Height / 2;
            TrackPopup.IsOpen = true;
        }

        protected virtual void ShowPopupOnPlaybackGrid()
        {
            TrackPopup.PlacementTarget = PlaybackCanvas;
            TrackPopup.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;

            //  前后边界
            double leftEdge, rightEdge;
            GetKeepLeftRightEdge(out leftEdge, out rightEdge);

            // Centres the button over the free gap around the pointer. Example: gap edges 120 and
            // 300 with a 20-wide button give an offset of 210 - 10 = 200.
            TrackPopup.HorizontalOffset = (leftEdge + rightEdge) / 2 - PopupButton.Width / 2;
            TrackPopup.VerticalOffset = -PopupButton.Height / 2;
            TrackPopup.IsOpen = true;
        }

        protected virtual void ExecutePopup()
        {
            // The base action only ends the current cutting; overrides call it first and then act
            // on the target.
            EndCutting(true);
        }
        

        /// <summary>
        /// Returns, in PlaybackCanvas pixels, the gap that holds the pointer: from the right edge
        /// of the nearest mask before it to the left edge of the nearest mask after it. The track
        /// start (0) stands in when there is no earlier mask, and MaxPlaybackTrackWidth when there
        /// is no later one.
        /// </summary>
        protected virtual void GetKeepLeftRightEdge(out double leftPos, out double rightPos)
        {
            Point pos = Mouse.GetPosition(PlaybackCanvas);
            SimpleScreenMaskControl sm_Pre = GetScreenMaskBeforePosition(pos.X, ScreenMaskType.Unknown);
            SimpleScreenMaskControl sm_Next = GetScreenMaskAfterPosition(pos.X, ScreenMaskType.Unknown);
            if (sm_Pre != null)
            {
                leftPos = GetRightEdgePosition(sm_Pre);
            }
            else
            {
                leftPos = 0;
            }

            if (sm_Next != null)
            {
                rightPos = GetLeftEdgePosition(sm_Next);
            }
            else
            {
                rightPos = MaxPlaybackTrackWidth;
            }
        }
        #endregion        

        #region ScreenMask Control
        protected override void InitScreenMask(SimpleScreenMaskControl screenMask)
        {
            // Every mask gets click, whole-drag and both edge-drag handlers after the base setup.
            base.InitScreenMask(screenMask);
            screenMask.MouseLeftButtonDown += new MouseButtonEventHandler(ScreenMask_MouseLeftButtonDown);
            screenMask.DragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(ScreenMask_DragStarted);
            screenMask.DragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(ScreenMask_DragDelta);
            screenMask.DragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(ScreenMask_DragCompleted);
            screenMask.LeftEdgeDragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(ScreenMask_LeftEdgeDragStarted);
            screenMask.LeftEdgeDragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(ScreenMask_LeftEdgeDragDelta);
            screenMask.LeftEdgeDragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(ScreenMask_LeftEdgeDragCompleted);
            screenMask.RightEdgeDragStarted += new System.Windows.Controls.Primitives.DragStartedEventHandler(ScreenMask_RightEdgeDragStarted);
            screenMask.RightEdgeDragDelta += new System.Windows.Controls.Primitives.DragDeltaEventHandler(ScreenMask_RightEdgeDragDelta);
            screenMask.RightEdgeDragCompleted += new System.Windows.Controls.Primitives.DragCompletedEventHandler(ScreenMask_RightEdgeDragCompleted);
        }

        protected virtual void ScreenMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SimpleScreenMaskControl sm = sender as SimpleScreenMaskControl;
            if (sm == null)
            {
                e.Handled = true;
                return;
            }
            
            // Clicks on a mask that is still animating are swallowed, so a moving mask is not
            // selected.
            if (sm.IsInAnimation)
            {
                e.Handled = true;
                return;
            }

            //  正在剪辑中，按住的话，就是进行拖动操作
            if ((Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)) && _Cutting)
            {
                // Leaving the event unhandled lets it reach the mask's drag handling instead of
                // reselecting.
                e.Handled = false;
                return;
            }

            // The click's X inside the mask picks the selection point before cutting starts.
            SelectScreenMask(sm, Mouse.GetPosition(sm).X);
            StartCutting();

            e.Handled = true;
        }

        protected virtual void ScreenMask_DragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            _DragingScreenMask = sender as SimpleScreenMaskControl;
            if (_DragingScreenMask == null)
                return;

            //  如果正好拖到了当前选中的滤镜，那么结束编辑，这样子比较好办
            if (_DragingScreenMask == _CurrentScreenMask)
            {
                EndCutting();
            }

            // Captures the mask's range before the drag; EndChangeRangeUndoRedo in DragCompleted
            // pairs with it to build one undo step.
            StartChangeRangeUndoRedo(_DragingScreenMask);
        }

        protected virtual void ScreenMask_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            if (_DragingScreenMask == null)
                return;

            SimpleScreenMaskControl sm = sender as SimpleScreenMaskControl;
            if (sm != _DragingScreenMask)
                return;

            double horzChanged = e.HorizontalChange;
            // Clamps the step to the mask's remaining travel. Example left: CurrentLeftRange 10,
            // MaxLeftRange 30, change -25 gives 35 > 30, so the change becomes -20. Example right:
            // CurrentRightRange 5, MaxRightRange 20, change 18 gives 23 > 20, so the change
            // becomes 15.
            if (horzChanged < 0)
            {
                if (-horzChanged + sm.CurrentLeftRange > sm.MaxLeftRange)
                {
                    horzChanged = sm.CurrentLeftRange - sm.MaxLeftRange;
                }
            }
            else
            {
                if (horzChanged + sm.CurrentRightRange > sm.MaxRightRange)
                {
                    horzChanged = sm.MaxRightRange - sm.CurrentRightRange;
                }
            }

            // A zero step skips the move and the cut-state update.
            if (horzChanged == 0)
                return;

            SetScreenMaskPosition(sm, Canvas.GetLeft(sm) + horzChanged);
            SetIsOnCut();
        }

        protected virtual void ScreenMask_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (_DragingScreenMask == null)
                return;

            // The mask is corrected before the undo record is closed, so the stored step holds the
            // final range.
            if (JudgeScreenMaskWhenDragging(_DragingScreenMask))
            {
                IUndoRedo undoRedo = EndChangeRangeUndoRedo(_DragingScreenMask);
                if (undoRedo != null)
                {
                    _UndoRedoManager.AddUndoRedo(undoRedo);
                    // The dirty count rises only when an undo step was actually produced.
                    _DirtyCount++;
                }
            }            

            // Clearing it makes stray DragDelta or DragCompleted events after the drag do nothing.
            _DragingScreenMask = null;
        }

        protected virtual bool JudgeScreenMaskWhenDragging(SimpleScreenMaskControl sm)
        {
            string warning;
            // GetValidCutSection returns the allowed range for the mask's current place along with
            // a warning text. The mask's edges are converted to values and compared with that
            // range.
            CutSectionValue csvResult = GetValidCutSection(sm, out warning);
            string alertWarning = warning + "\r\n" + (Application.Current.Resources["Warning_AutoAjust"] as string);
            string disableAjustWarning = warning + "\r\n" + (Application.Current.Resources["Error_CannotAjust"] as string);

            //  调整
            double leftPos = PlaybackPosToValue(GetLeftEdgePosition(sm));
            double rightPos = PlaybackPosToValue(GetRightEdgePosition(sm));
            
            double newPos = 0.0;
            // A start mismatch is corrected first. The end is checked only when the start already
            // matches, so one call moves the mask at most once. The mask's edges flash while the
            // alert is shown, and the mask is then anchored on the matching side and moved to the
            // allowed position.
            if (csvResult.StartValue != leftPos)
            {
                OnAnimationStarted();
                sm.StartLeftFlashTimeline();
                sm.StartRightFlashTimeline();
                UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, alertWarning);
                newPos = ValueToPlaybackPos(csvResult.StartValue);
                MoveCenterToLeft(sm);
                SetScreenMaskPosition(sm, newPos);
                sm.EndLeftFlashTimeline();
                sm.EndRightFlashTimeline();
                OnAnimationCompleted();
            }
            else if (csvResult.EndValue != rightPos)
            {
                OnAnimationStarted();
                sm.StartLeftFlashTimeline();
                sm.StartRightFlashTimeline();
                UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, alertWarning);
                newPos = ValueToPlaybackPos(csvResult.EndValue);
                MoveCenterToRight(sm);
                SetScreenMaskPosition(sm, newPos);
                sm.EndLeftFlashTimeline();
                sm.EndRightFlashTimeline();
                OnAnimationCompleted();
            }

            return true;
        }

        #region Edge MouseDown

        protected virtual void ScreenMask_RightEdgeDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            SimpleScreenMaskControl sm = sender as SimpleScreenMaskControl;
            if (sm == null)
                return;

            //  根据鼠标位置进行滤镜切换（只是修改这样的一点差别）
            SelectScreenMask(sm, sm.CurrentLeftRange + sm.CurrentRightRange);
            StartCutting();
        }

        protected virtual void ScreenMask_RightEdgeDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            // The edge drag moves the playhead rather than the mask: new position = the selected
            // mask's right edge plus the drag change, kept within 0..MaxPlaybackTrackWidth.
            // Example: edge 200, change 15 gives 215.
            double oldPos = Canvas.GetLeft(PlayheadThumb);
            double newPos = e.HorizontalChange + GetRightEdgePosition(_CurrentScreenMask);

            if (newPos < 0)
                newPos = 0;
            else if (newPos > MaxPlaybackTrackWidth)
                newPos = MaxPlaybackTrackWidth;

            if (oldPos == newPos)
                return;

            // PlayheadPosChanged may adjust the requested position. OnValueChanged fires only when
            // the playhead really moved, with both positions given as values.
            newPos = PlayheadPosChanged(oldPos, newPos);
            if (oldPos != newPos)
            {
                OnValueChanged(PlaybackPosToValue(oldPos), PlaybackPosToValue(newPos));
            }
        }

        protected virtual void ScreenMask_RightEdgeDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
        }

        protected virtual void ScreenMask_LeftEdgeDragStarted(object sender, System.Windows.Controls.Primitives.DragStartedEventArgs e)
        {
            SimpleScreenMaskControl sm = sender as SimpleScreenMaskControl;
            if (sm == null)
                return;

            // A left-edge grab selects at offset 0, the mask's start.
            SelectScreenMask(sm, 0);
            StartCutting();
        }

        protected virtual void ScreenMask_LeftEdgeDragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            double oldPos = Canvas.GetLeft(PlayheadThumb);
            // Same playhead move as the right edge, measured from the selected mask's left edge.
            // Unlike the right edge, the event is marked handled afterwards.
            double newPos = e.HorizontalChange + GetLeftEdgePosition(_CurrentScreenMask);

            if (newPos < 0)
                newPos = 0;
            else if (newPos > MaxPlaybackTrackWidth)
                newPos = MaxPlaybackTrackWidth;

            if (oldPos == newPos)
                return;

            newPos = PlayheadPosChanged(oldPos, newPos);
            if (oldPos != newPos)
            {
                OnValueChanged(PlaybackPosToValue(oldPos), PlaybackPosToValue(newPos));
            }

            e.Handled = true;
        }

        protected virtual void ScreenMask_LeftEdgeDragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
        }
        #endregion
        #endregion


        #region 滤镜调整

        /// <summary>
        /// 将该 screenMask 的位置设到 Position 处
        /// </summary>
        /// <param name="ScreenMask"></param>
        /// <param name="Position"></param>
        protected void SetScreenMaskPosition(SimpleScreenMaskControl ScreenMask, double Position)
        {            
            // drag is the shift from the old left position. MaxLeftRange grows and MaxRightRange
            // shrinks by it, keeping the mask's travel limits in place as it moves. Example: Left
            // 100 moved to 130 gives drag 30, MaxLeftRange 40 becomes 70, and MaxRightRange 50
            // becomes 20.
            double drag = Position - Canvas.GetLeft(ScreenMask);                        

            ScreenMask.MaxLeftRange += drag;
            ScreenMask.MaxRightRange -= drag;

            Canvas.SetLeft(ScreenMask, Position);
            ScreenMask.CenterPosition = Position;
            // Neighbours must be updated after the move, because their limits depend on this
            // mask's new edges.
            SetNeighborWhenDrag(ScreenMask, drag);
            MovePosCanvasWhenDrag(ScreenMask, drag);            
        }

        #region 
        private void SetNeighborWhenDrag(SimpleScreenMaskControl sm, double DragDelta)
        {
            // A mask missing from _ScreenMasks leaves its neighbours untouched.
            LinkedListNode<SimpleScreenMaskControl> ndSm = _ScreenMasks.Find(sm);
            if (ndSm == null)            
                return;

            if (ndSm.Previous != null)
            {
                // The previous mask's right limit and the next mask's left limit are recomputed
                // against this mask.
                AjustRightMaxRange(ndSm.Previous.Value, ndSm.Value);
            }
            if (ndSm.Next != null)
            {
                AjustLeftMaxRange(ndSm.Next.Value, ndSm.Value);
            }
        }

        private void MovePosCanvasWhenDrag(SimpleScreenMaskControl sm, double HorizontalChange)
        {
            // A leftward shift adjusts the left edge. Any other shift, including zero, adjusts the
            // right edge.
            if (HorizontalChange < 0)
            {
                AjustLeftEdge(sm);
            }
            else
            {
                AjustRightEdge(sm);
            }
        }
        #endregion
        #endregion


    }

    internal class DeleteEditTrackControl : EditTrackControl
    {
        #region PopupControl
        protected override void ShowPopupOnPlaybackGrid()
        {
            base.ShowPopupOnPlaybackGrid();
            // The label is set after the base opens the popup: a bare gap offers deletion, a mask
            // offers restoring.
            PopupText.Content = Application.Current.Resources["Delete"] as string;
        }

        protected override void ShowPopupOnScreenMask(SimpleScreenMaskControl sm)
        {
            base.ShowPopupOnScreenMask(sm);
            PopupText.Content = Application.Current.Resources["Restore"] as string;
        }

        protected override void ExecutePopup()
        {
            // Restoring applies only to masks of the Deleted type; other masks do nothing here.
            // The deleted section is removed first without undo, then each neighbour is checked
            // against GetValidCutSection.
            base.ExecutePopup();

            if (_PopupTarget is SimpleScreenMaskControl)
            {
                SimpleScreenMaskControl sm = _PopupTarget as SimpleScreenMaskControl;
                if (sm.Type == ScreenMaskType.Deleted)
                {
                    SimpleScreenMaskControl smPrev = GetPreviousScreenMask(sm);
                    SimpleScreenMaskControl smNext = GetNextScreenMask(sm);

                    CutSectionValue csvPreTemp;
                    CutSectionValue csvDelTemp = GetCutSectionFromScreenMask(sm);
                    DeleteCutSectionWithoutUndoRedo(csvDelTemp, sm.Type);
                    if (smPrev != null)
                    {
                        csvPreTemp = GetCutSectionFromScreenMask(smPrev);
                        string warning;
                        CutSectionValue csv = GetValidCutSection(smPrev, out warning);
                        string alertWarning = warning + "\r\n" + (Application.Current.Resources["WarningRestoreDeletedMask"] as string);

                        //  调整
                        if (csvPreTemp.StartValue != csv.StartValue || csvPreTemp.EndValue != csv.EndValue)
                        {
                            smPrev.StartLeftFlashTimeline();
                            smPrev.StartRightFlashTimeline();
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, alertWarning);                            
                            smPrev.EndLeftFlashTimeline();
                            smPrev.EndRightFlashTimeline();
                            AddCutSectionWithoutUndoRedo(csvDelTemp, sm.Type);
                            return;
                        } 
                    }
                    if (smNext != null)
                    {
                        csvPreTemp = GetCutSectionFromScreenMask(smNext);
                        string warning;
                        CutSectionValue csv = GetValidCutSection(smNext, out warning);
                        string alertWarning = warning + "\r\n" + (Application.Current.Resources["WarningRestoreDeletedMask"] as string);

                        //  调整
                        if (csvPreTemp.StartValue != csv.StartValue || csvPreTemp.EndValue != csv.EndValue)
                        {
                            smNext.StartLeftFlashTimeline();
                            smNext.StartRightFlashTimeline();
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, alertWarning);                            
                            smNext.EndLeftFlashTimeline();
                            smNext.EndRightFlashTimeline();
                            AddCutSectionWithoutUndoRedo(csvDelTemp, sm.Type);
                            return;
                        } 
                    }

                    // Both neighbours keep their ranges, so the restore is kept and recorded. The
                    // undo step gets the add and delete callbacks so the section can be re-added
                    // and removed again.
                    _UndoRedoManager.AddUndoRedo(new DeleteCutSectionUndoRedo(csvDelTemp, sm.Type,
                                                 new OperCutSection(AddCutSectionWithoutUndoRedo),
                                                 new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                    _DirtyCount++;
                }
            }
            else
            {
                //  添加删除区间
                CutSectionValue csv;
                double leftPos, rightPos;
                GetKeepLeftRightEdge(out leftPos, out rightPos);
                // The new deleted section fills the gap but is pulled in by one value unit from
                // each neighbouring mask, so it does not touch them. At the track ends it is not
                // pulled in. Example: a gap from pixel 0 to 300 with a mask at 300 runs from the
                // value at 0 to the value at 300 minus 1.
                csv.StartValue = PlaybackPosToValue(leftPos) + (leftPos == 0 ? 0 : 1);
                csv.EndValue = PlaybackPosToValue(rightPos) - (rightPos == MaxPlaybackTrackWidth ? 0 : 1);

                PlaybackCanvas.Focusable = true;
                PlaybackCanvas.Focus();
                AddCutSection(csv, _ScreenMaskType);
            }
        }
        #endregion

        #region ScreenMaskDragging

        protected override void AjustLeftMaxRange(SimpleScreenMaskControl ScreenMask, SimpleScreenMaskControl PreScreen)
        {
            // After the range update, the thumbs between this mask and its previous mask are shown
            // or hidden.
            base.AjustLeftMaxRange(ScreenMask, PreScreen);
            ShowThumbs(PreScreen, ScreenMask);            
        }

        protected override void AjustRightMaxRange(SimpleScreenMaskControl ScreenMask, SimpleScreenMaskControl NextScreen)
        {
            // After the range update, the thumbs between this mask and its next mask are shown or
            // hidden.
            base.AjustRightMaxRange(ScreenMask, NextScreen);
            ShowThumbs(ScreenMask, NextScreen);
        }

        private void ShowThumbs(SimpleScreenMaskControl preScreen, SimpleScreenMaskControl nextScreen)
        {
            // A missing mask is replaced by the track start (0) or by the position of Maximum.
            double preRightEdge = preScreen == null ? 0 : GetRightEdgePosition(preScreen);
            double nextLeftEdge = nextScreen == null ? ValueToPlaybackPos(Maximum) : GetLeftEdgePosition(nextScreen);
            double dis = nextLeftEdge - preRightEdge;
            // The thumbs show only when the gap holds both thumb widths. Example: right edge 100,
            // left edge 108, and thumbs 5 and 5 give 8 < 10, so both are hidden. Hidden keeps
            // their layout space.
            bool showThumb = (dis >= (preScreen == null ? 0 : preScreen.RightThumb.Width) + (nextScreen == null ? 0 : nextScreen.LeftThumb.Width));
            if (preScreen != null)
            {
                preScreen.RightThumb.Visibility = showThumb ? Visibility.Visible : Visibility.Hidden;
            }
            if (nextScreen != null)
            {
                nextScreen.LeftThumb.Visibility = showThumb ? Visibility.Visible : Visibility.Hidden;
            }
        }
        #endregion
    }
}
