/*
 * Adds splice marks to the edit track: zero-width points on the timeline that split kept footage,
 * alongside Deleted masks that mark removed ranges. Popup commands and StartCutting change cut
 * sections through the ...WithoutUndoRedo methods, and each compound edit records its steps in one
 * BatchUndoRedo so that a single undo entry covers it. Shift-dragging the playhead grows a
 * temporary SpliceMask on the playhead canvas; when the drag ends, a dialog decides whether the
 * marks under it are cleared and whether new marks are placed at its two ends. Marks are stored as
 * values and converted to canvas positions with ValueToPlaybackPos and PlaybackPosToValue, so they
 * are rebuilt whenever the width changes. Edits increment _DirtyCount, and the section getters
 * return their cached arrays while IsDirty is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

using RenvoLix.Utilities;

namespace RenvoLix.CommonControls
{
    class SpliceEditTrackControl : EditTrackControl
    {
        /// <summary>
        /// Picks the popup label from the values one step either side of a splice mark. If the mark
        /// sits at Minimum or Maximum, or touches another splice mark, the label is RemoveMark. If
        /// it has no neighbours, or Deleted masks on both sides, the label is Join. Any other case
        /// returns without showing a popup. For example, with a mark at 10 inside 0..100 and
        /// Deleted masks at 9 and 11, the label is Join.
        /// </summary>
        protected override void ShowPopupOnScreenMask(SimpleScreenMaskControl sm)
        {
            if (sm.Type == ScreenMaskType.SpliceMark)
            {
                double Before = PlaybackPosToValue(sm.CenterPosition) - 1;
                double After = PlaybackPosToValue(sm.CenterPosition) + 1;
                SimpleScreenMaskControl smBefore = GetScreenMaskByValue(Before);
                SimpleScreenMaskControl smAfter = GetScreenMaskByValue(After);
                if (!(Before >= Minimum && After <= Maximum && !(smBefore != null && smBefore.Type == ScreenMaskType.SpliceMark || smAfter != null && smAfter.Type == ScreenMaskType.SpliceMark)))
                    PopupText.Content = Application.Current.Resources["RemoveMark"] as String;
                else if ((smBefore == null && smAfter == null) || (smBefore != null && smBefore.Type == ScreenMaskType.Deleted && smAfter != null && smAfter.Type == ScreenMaskType.Deleted))
                    PopupText.Content = Application.Current.Resources["Join"] as String;
                else return;
            }
            else
                PopupText.Content = Application.Current.Resources["Restore"] as String;
            // This is reached only when a label was set above, so a mixed-neighbour splice mark
            // never opens a popup.
            base.ShowPopupOnScreenMask(sm);
        }
        protected override void ShowPopupOnPlaybackGrid()
        {
            // The label is set after the base call, so this text replaces anything the base call
            // assigns.
            base.ShowPopupOnPlaybackGrid();
            PopupText.Content = Application.Current.Resources["Delete"] as String;
        }

        /// <summary>
        /// Applies the popup's command to _PopupTarget. On a Deleted mask it restores the range. On
        /// a splice mark between two Deleted sections it merges them. On any other splice mark it
        /// removes the mark. With no mask target, meaning a click on the playback grid, it deletes
        /// the kept region under the mouse.
        /// </summary>
        protected override void ExecutePopup()
        {
            base.ExecutePopup();
            if (_PopupTarget is SimpleScreenMaskControl)
            {
                SimpleScreenMaskControl sm = _PopupTarget as SimpleScreenMaskControl;
                if (sm.Type == ScreenMaskType.Deleted)
                    DeleteCutSection(GetCutSectionFromScreenMask(sm), sm.Type);
                else if (sm.Type == ScreenMaskType.SpliceMark)
                {
                    CutSectionValue smv = GetCutSectionFromScreenMask(sm);
                    // A splice mark has StartValue == EndValue, and a section split at the mark
                    // begins at the mark's own value (see StartCutting). The left neighbour is
                    // therefore looked up at StartValue - 1 and the right one at EndValue.
                    SimpleScreenMaskControl smBefore = GetScreenMaskByValue(smv.StartValue - 1, ScreenMaskType.Deleted);
                    SimpleScreenMaskControl smAfter = GetScreenMaskByValue(smv.EndValue, ScreenMaskType.Deleted);
                    if (smBefore != null && smAfter != null && smBefore.Type == ScreenMaskType.Deleted && smAfter.Type == ScreenMaskType.Deleted)
                    {
                        // Merges across the mark. For example, Deleted 20–29, mark 30 and Deleted
                        // 30–45 become a single Deleted section 20–45.
                        CutSectionValue csBefore = GetCutSectionFromScreenMask(smBefore);
                        CutSectionValue csAfter = GetCutSectionFromScreenMask(smAfter);
                        CutSectionValue csNew;
                        csNew.StartValue = csBefore.StartValue;
                        csNew.EndValue = csAfter.EndValue;
                        // Each step is applied directly and its undo/redo pair is added to the
                        // batch. The mark removal, the two deletions and the one addition
                        // therefore form a single undo entry.
                        BatchUndoRedo br = new BatchUndoRedo();
                        DeleteCutSectionWithoutUndoRedo(smv, ScreenMaskType.SpliceMark);
                        br.AddUndoRedo(new DeleteCutSectionUndoRedo(smv, ScreenMaskType.SpliceMark, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                        DeleteCutSectionWithoutUndoRedo(csBefore, ScreenMaskType.Deleted);
                        br.AddUndoRedo(new DeleteCutSectionUndoRedo(csBefore, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                        DeleteCutSectionWithoutUndoRedo(csAfter, ScreenMaskType.Deleted);
                        br.AddUndoRedo(new DeleteCutSectionUndoRedo(csAfter, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                        AddCutSectionWithoutUndoRedo(csNew, ScreenMaskType.Deleted);
                        br.AddUndoRedo(new AppendCutSectionUndoRedo(csNew, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));

                        _UndoRedoManager.AddUndoRedo(br);
                        _DirtyCount += 1;
                    }
                    else
                        DeleteCutSection(GetCutSectionFromScreenMask(sm), sm.Type);
                }
            }
            else
            {
                // The kept region around the mouse, from GetKeepLeftRightEdge, becomes a new
                // Deleted section in values.
                CutSectionValue cs;
                double l, r;
                GetKeepLeftRightEdge(out l, out r);
                cs.StartValue = PlaybackPosToValue(l);
                cs.EndValue = PlaybackPosToValue(r);
                AddCutSection(cs, ScreenMaskType.Deleted);
            }
        }

        /// <summary>
        /// Finds the kept region around the mouse between the nearest masks of any type. A splice
        /// mark to the left starts the region at its own value. A Deleted section to the left
        /// starts it one value after its end. The next mask to the right ends it one value before
        /// its start. With Deleted 10–19 on the left and a mark at 50 on the right, the region
        /// covers values 20–49. With no mask on a side, the edge is 0 or MaxPlaybackTrackWidth.
        /// </summary>
        protected override void GetKeepLeftRightEdge(out double leftPos, out double rightPos)
        {
            Point point = Mouse.GetPosition(PlaybackCanvas);// Mouse position relative to the playback canvas

            {
                SimpleScreenMaskControl smBefore = GetScreenMaskBeforePosition(point.X, ScreenMaskType.Unknown);
                SimpleScreenMaskControl smAfter = GetScreenMaskAfterPosition(point.X, ScreenMaskType.Unknown);
                if (smBefore != null)
                {
                    CutSectionValue csBefore = GetCutSectionFromScreenMask(smBefore);
                    if (smBefore.Type == ScreenMaskType.SpliceMark)
                        leftPos = ValueToPlaybackPos(csBefore.EndValue);
                    else
                        leftPos = ValueToPlaybackPos(csBefore.EndValue + 1);
                }
                else
                    leftPos = 0;
                if (smAfter != null)
                {
                    CutSectionValue csAfter = GetCutSectionFromScreenMask(smAfter);
                    rightPos = ValueToPlaybackPos(csAfter.StartValue -1);
                }
                else
                    rightPos = MaxPlaybackTrackWidth;
            }
        }

        #region property
        /// <summary>
        /// Mark values in value units. Setting the property rebuilds every splice mark on the
        /// canvas.
        /// </summary>
        public double[] MarkSections
        {
            set { SetMarkSections(value); }
            get { return GetMarkSections(); }
        }
        /// <summary>
        /// The temporary shift-drag selection on PlayheadCanvas. It is null whenever no shift-drag
        /// is in progress.
        /// </summary>
        private SimpleScreenMaskControl _SpliceMask = null;
        /// <summary>
        /// Last known mark values. GetMarkSections returns this array while the control is not
        /// dirty.
        /// </summary>
        private double[] _MarkSections = null;
        /// <summary>
        /// Playhead left positions of the previous and the current shift-drag step, used to size
        /// the splice selection.
        /// </summary>
        private double _OldPlayheadPos = 0;
        private double _NewPlayheadPos = 0;
        #endregion

        #region method
        /// <summary>
        /// Removes all existing splice marks first and then creates one per value. A null or empty
        /// array leaves the track with no splice marks.
        /// </summary>
        protected virtual void SetMarkSections(double[] markSections)
        {
            ClearSpliceMarks();

            _MarkSections = markSections;
            if (_MarkSections != null && _MarkSections.Length > 0)
                for (int i = 0; i < markSections.Length; i++)
                {
                    SimpleScreenMaskControl sm = NewCutSection(ValueToPlaybackPos(_MarkSections[i]), ScreenMaskType.SpliceMark);
                    sm.Type = ScreenMaskType.SpliceMark;
                }
        }
        /// <summary>
        /// Returns null when there are no masks at all, even if marks were set earlier. While the
        /// control is not dirty it returns the cached array. Otherwise it rebuilds the values from
        /// the CenterPosition of each splice mark, in _ScreenMasks order.
        /// </summary>
        protected virtual double[] GetMarkSections()
        {
            if (_ScreenMasks.Count <= 0) return null;
            if (!IsDirty) return _MarkSections;
            List<double> values = new List<double>();
            foreach (SimpleScreenMaskControl sm in _ScreenMasks)
            {
                if (sm.Type == ScreenMaskType.SpliceMark)
                    values.Add(PlaybackPosToValue(sm.CenterPosition));
            }
            return values.ToArray();
        }

        protected override void SetCutSections(CutSectionValue[] cutSections)
        {
            base.SetCutSections(cutSections);
        }

        /// <summary>
        /// Returns only non-splice masks, each converted from its canvas edges to a start/end value
        /// pair. Returns null when there are no masks, and the cached _CutSections while the
        /// control is not dirty.
        /// </summary>
        protected override CutSectionValue[] GetCutSections()
        {
            if (_ScreenMasks.Count <= 0) return null;
            if (!IsDirty) return _CutSections;

            List<CutSectionValue> values = new List<CutSectionValue>();
            CutSectionValue cs;
            foreach (SimpleScreenMaskControl sm in _ScreenMasks)
            {
                if (sm.Type == ScreenMaskType.SpliceMark)
                    continue;
                cs.StartValue = PlaybackPosToValue(GetLeftEdgePosition(sm));
                cs.EndValue = PlaybackPosToValue(GetRightEdgePosition(sm));
                values.Add(cs);
            }
            return values.ToArray();
        }
        #endregion
        #region overrides
        /// <summary>
        /// OnSizeChanged
        /// Override this to build child controls for splice editor
        /// Note: Do NOT call base!!!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void TrackControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.WidthChanged)
            {
                OnAnimationStarted();
                // Mark values must be captured before ClearSpliceMarks, because GetMarkSections
                // may read them from the mask positions, and those positions are about to be
                // discarded.
                _MarkSections = GetMarkSections();
                ClearSpliceMarks(); // Screen mark position is numeric in percentage terms, sm.PlaybackHeight related , Clear it first and update UI later
                UpdateCutSections();

                //for the no splice marks set scenario
                if (_MarkSections != null)
                {
                    // Recomputed before SetMarkSections converts the values back to positions at
                    // the new width. For example, an ActualWidth of 600 with Minimum 0 and Maximum
                    // 299 gives 600 / 300 = 2 per value.
                    _WidthPerValue = PlaybackBgBorder.ActualWidth / (Maximum - Minimum + 1);
                    SetMarkSections(_MarkSections);
                }
                OnAnimationCompleted();
            }
        }

        /// <summary>
        /// OnPlayheadThumb_DragDelta
        /// Override this to add shift + drag select logic
        /// Note: Call base first!!!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void PlayheadThumb_DragDelta(object sender, DragDeltaEventArgs e)
        {
            // While Shift is held, the first drag step creates the selection at the playhead. Each
            // later step adds that step's HorizontalChange to the playhead left, read before the
            // base handler runs, and resizes the selection from the previous position to the new
            // one.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                _NewPlayheadPos = Canvas.GetLeft(PlayheadThumb);
                if (_SpliceMask == null)
                    StartSpliceMask(Canvas.GetLeft(PlayheadThumb));
                else
                {
                    _NewPlayheadPos += e.HorizontalChange;
                    ResizeSpliceMask(_OldPlayheadPos, _NewPlayheadPos);
                }
                _OldPlayheadPos = _NewPlayheadPos;
            }
            base.PlayheadThumb_DragDelta(sender, e);
        }

        /// <summary>
        /// OnPlayheadThumb_DragCompleted
        /// Override this to add some clean work after thumb drag
        /// Note: Call base first!!!
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void PlayheadThumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Handles the shift selection before the base handler finishes the drag. A drag
            // without Shift leaves _SpliceMask null, so that case returns at once.
            EndSpliceMask();
            base.PlayheadThumb_DragCompleted(sender, e);
        }
        #endregion

        #region splice select logic
        /// <summary>
        /// StartSpliceMask
        /// </summary>
        /// <param name="position"></param>
        protected virtual void StartSpliceMask(double position)
        {
            _SpliceMask = NewSpliceMask(position);
        }
        /// <summary>
        /// ResizeSpliceMask
        /// </summary>
        /// <param name="oldPos"></param>
        /// <param name="newPos"></param>
        protected virtual void ResizeSpliceMask(double oldPos, double newPos)
        {
            AjustSpliceMask(_SpliceMask, oldPos, newPos);
        }

        /// <summary>
        /// EndSpliceMask
        /// </summary>
        protected virtual void EndSpliceMask()
        {
            // Yes (OnlyClear) deletes every mask under the selection. No (ClearAndCreate) does the
            // same and then adds splice marks at both selection edges. Cancel changes nothing. In
            // all three cases the temporary selection is removed afterwards.
            if (_SpliceMask == null) return;
            AlertDialog.ReturnButton rb = UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as String, Application.Current.Resources["AssertCliearSplice"] as String,
                AlertDialog.AlertButtons.AB_YESNOCANCEL, new string[] { Application.Current.Resources["OnlyClear"] as String, Application.Current.Resources["ClearAndCreate"] as String });
            BatchUndoRedo br = new BatchUndoRedo();
            if (rb == AlertDialog.ReturnButton.RB_YES)
                ClearSpliceMask(_SpliceMask, br);
            else if (rb == AlertDialog.ReturnButton.RB_NO) 
            {
                ClearSpliceMask(_SpliceMask, br);
                CutSectionValue cs;
                // A splice mark is a zero-length section, so start and end take the same value.
                cs.EndValue = cs.StartValue = PlaybackPosToValue(GetLeftEdgePosition(_SpliceMask));
                if (AddCutSectionWithoutUndoRedo(cs, ScreenMaskType.SpliceMark))
                    br.AddUndoRedo(new AppendCutSectionUndoRedo(cs, ScreenMaskType.SpliceMark, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                cs.EndValue = cs.StartValue = PlaybackPosToValue(GetRightEdgePosition(_SpliceMask));
                if (AddCutSectionWithoutUndoRedo(cs, ScreenMaskType.SpliceMark))
                    br.AddUndoRedo(new AppendCutSectionUndoRedo(cs, ScreenMaskType.SpliceMark, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
            }
            // The batch reaches the undo manager only if at least one step succeeded, so an empty
            // clear or a Cancel leaves no undo entry.
            if (br.CanUndo)
            {
                _UndoRedoManager.AddUndoRedo(br);
                _DirtyCount += 1;
            }
            DeleteSpliceMask(_SpliceMask);
            _SpliceMask = null;
        }
        /// <summary>
        /// Deletes every mask of any type between the selection edges. Only deletions that succeed
        /// are recorded in the caller's batch.
        /// </summary>
        protected void ClearSpliceMask(SimpleScreenMaskControl spliceMask, BatchUndoRedo batchUndoRedo)
        {
            double left = GetLeftEdgePosition(spliceMask);
            double right = GetRightEdgePosition(spliceMask);
            SimpleScreenMaskControl[] sms = GetScreenMasksBetween(left, right);
            if (sms != null)
                foreach (SimpleScreenMaskControl sm in sms)
                {
                    CutSectionValue cs = GetCutSectionFromScreenMask(sm);
                    if (DeleteCutSectionWithoutUndoRedo(cs, sm.Type))
                        batchUndoRedo.AddUndoRedo(new DeleteCutSectionUndoRedo(cs, sm.Type, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                }
        }
        protected SimpleScreenMaskControl NewSpliceMask(double Position)
        {
            SimpleScreenMaskControl sm = new SimpleScreenMaskControl();
            // Starts nearly zero-width; the drag then widens it through its left and right ranges.
            sm.Width = 0.01;
            sm.Type = ScreenMaskType.SpliceMask;
            PlayheadCanvas.Children.Add(sm);
            Canvas.SetLeft(sm, Position);
            sm.CenterPosition = Position;
            sm.MinLeftRange = 0;
            sm.MinRightRange = 0;
            // Limits growth to the track: at most Position to the left, which stops it at 0, and
            // at most the rest of MaxPlaybackTrackWidth to the right.
            sm.MaxLeftRange = Position;
            sm.MaxRightRange = MaxPlaybackTrackWidth - Position;
            sm.StepFrequency = WidthPerValue;
            // The height follows PlaybackCanvas, so the selection spans the track even though it
            // sits on PlayheadCanvas.
            Binding bd = new Binding("ActualHeight"); bd.Source = PlaybackCanvas;
            sm.SetBinding(SimpleScreenMaskControl.HeightProperty, bd);
            sm.Opacity = 0.5;
            return sm;
        }
        /// <summary>
        /// CenterPosition is the anchor the selection grows from. When the playhead crosses the
        /// anchor, the anchor moves by the range on the side the playhead left and that range is
        /// reset to zero. The step is then added to the right range if the playhead is right of the
        /// anchor, and otherwise to the left range. For example, with the anchor at 100, old
        /// position 110 and new 120, the right range grows by 10.
        /// </summary>
        protected void AjustSpliceMask(SimpleScreenMaskControl spliceMask, double oldPos, double newPos)
        {
            if (spliceMask == null) return;

             double position = spliceMask.CenterPosition;
             if (oldPos > position && newPos < position) // change direction
             {
                 position += spliceMask.CurrentRightRange;
                 Canvas.SetLeft(spliceMask, position);
                 spliceMask.CenterPosition = position;
                 spliceMask.InCreaseRightRange(-spliceMask.CurrentRightRange);
             }
             else if (oldPos < position && newPos > position) // change direction
             {
                 position -= spliceMask.CurrentLeftRange;
                 Canvas.SetLeft(spliceMask, position);
                 spliceMask.CenterPosition = position;
                 spliceMask.IncreaseLeftRange(-spliceMask.CurrentLeftRange);
             }

             if (position < newPos)
                spliceMask.InCreaseRightRange(newPos - oldPos);
            else
              spliceMask.IncreaseLeftRange(oldPos - newPos);
        }
        /// <summary>
        /// Removes the selection only from PlayheadCanvas. NewSpliceMask never adds it to
        /// _ScreenMasks, so there is nothing else to remove.
        /// </summary>
        protected void DeleteSpliceMask(SimpleScreenMaskControl sm)
        {
            PlayheadCanvas.Children.Remove(sm);
        }
        #endregion

        #region implement VideoPlayer interface
        /// <summary>
        /// Places a splice mark at the playhead when the playhead is far enough from existing
        /// marks. On bare track it adds the mark. Inside a Deleted section it splits that section
        /// around the mark. On an existing splice mark, or a mask of any other type, it does
        /// nothing. OnCuttingEnded runs on every path.
        /// </summary>
        public override void StartCutting()
        {
            double position = Canvas.GetLeft(PlayheadThumb);
            if(!IsPositionValid(position))
            {
                OnCuttingEnded();
                return;
            }
            SimpleScreenMaskControl sm = GetScreenMaskByValue(PlaybackPosToValue(position));
            if (sm == null  || sm.Type == ScreenMaskType.Deleted) 
            {
                CutSectionValue cs;
                cs.StartValue = cs.EndValue = PlaybackPosToValue(Canvas.GetLeft(PlayheadThumb));
                if (sm == null)
                    AddCutSection(cs, ScreenMaskType.SpliceMark);
                else
                {
                    BatchUndoRedo br = new BatchUndoRedo();

                    // For example, Deleted 20–45 with the playhead at 30 becomes Deleted 20–29,
                    // mark 30 and Deleted 30–45. This is the layout that the Join branch of
                    // ExecutePopup merges back.
                    CutSectionValue csOld = GetCutSectionFromScreenMask(sm);
                    CutSectionValue csBefore2, csAfter2;
                    csBefore2.StartValue = csOld.StartValue;
                    csBefore2.EndValue = cs.StartValue - 1;
                    csAfter2.StartValue = cs.EndValue;
                    csAfter2.EndValue = csOld.EndValue;
                    DeleteCutSectionWithoutUndoRedo(csOld, ScreenMaskType.Deleted);
                    br.AddUndoRedo(new DeleteCutSectionUndoRedo(csOld, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                    AddCutSectionWithoutUndoRedo(csBefore2, ScreenMaskType.Deleted);
                    br.AddUndoRedo(new AppendCutSectionUndoRedo(csBefore2, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                    AddCutSectionWithoutUndoRedo(csAfter2, ScreenMaskType.Deleted);
                    br.AddUndoRedo(new AppendCutSectionUndoRedo(csAfter2, ScreenMaskType.Deleted, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));
                    AddCutSectionWithoutUndoRedo(cs, ScreenMaskType.SpliceMark);
                    br.AddUndoRedo(new AppendCutSectionUndoRedo(cs, ScreenMaskType.SpliceMark, new OperCutSection(AddCutSectionWithoutUndoRedo), new OperCutSection(DeleteCutSectionWithoutUndoRedo)));

                    _UndoRedoManager.AddUndoRedo(br);
                    _DirtyCount += 1;
                }
            }
            OnCuttingEnded();
        }
        #region helper
        /// <summary>
        /// Returns false when the position is closer than ValidValueDistance, in values, to the
        /// nearest splice mark on either side. Minimum and Maximum count as limits when there is no
        /// mark on a side. For example, with ValidValueDistance 5, a mark whose right edge is at 40
        /// and the playhead at 43, the gap is 3 and the position is rejected.
        /// </summary>
        private bool IsPositionValid(double position)
        {
            SimpleScreenMaskControl smBefore = GetScreenMaskBeforePosition(position, ScreenMaskType.SpliceMark);
            SimpleScreenMaskControl smAfter = GetScreenMaskAfterPosition(position, ScreenMaskType.SpliceMark);
            double v = PlaybackPosToValue(position);
            double beforeValue1, afterValue1;
            if (smBefore != null)
                beforeValue1 = PlaybackPosToValue(GetRightEdgePosition(smBefore));
            else
                beforeValue1 = Minimum;
            if (smAfter != null)
                afterValue1 = PlaybackPosToValue(GetLeftEdgePosition(smAfter));
            else
                afterValue1 = Maximum;

            bool b = v - beforeValue1 < ValidValueDistance;
            bool a = afterValue1 - v < ValidValueDistance;
            if (b || a)
                OnAnimationStarted();
            // The facing edge of each offending mark flashes around the alert and stops after it.
            // A limit that is only Minimum or Maximum shows the alert with nothing flashing.
            if (b && smBefore !=null) smBefore.StartRightFlashTimeline();
            if (a && smAfter != null) smAfter.StartLeftFlashTimeline();

            if (a || b)
                UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as String, Application.Current.Resources["SpliceTooCloseToMark"] as String,
                    AlertDialog.AlertButtons.AB_OK);

            if (b && smBefore != null) smBefore.EndRightFlashTimeline();
            if (a && smAfter != null) smAfter.EndLeftFlashTimeline();

            if (a || b)
            {
                OnAnimationCompleted();
                return false;
            }
            return true;
        }
        #endregion
    
        protected override void ScreenMask_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Leaves the event unhandled so it keeps routing, and the base handling of this event
            // does not run.
            e.Handled = false;
        }
        #region overrides
        /// <summary>
        /// Screen masks here cannot be moved or resized by dragging; every drag handler below is
        /// left empty.
        /// </summary>
        protected override void ScreenMask_DragStarted(object sender, DragStartedEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_DragDelta(object sender, DragDeltaEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_LeftEdgeDragStarted(object sender, DragStartedEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_LeftEdgeDragDelta(object sender, DragDeltaEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_LeftEdgeDragCompleted(object sender, DragCompletedEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_RightEdgeDragStarted(object sender, DragStartedEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_RightEdgeDragDelta(object sender, DragDeltaEventArgs e)
        {
            //do nothing
        }

        protected override void ScreenMask_RightEdgeDragCompleted(object sender, DragCompletedEventArgs e)
        {
            //do nothing
        }

        protected override void InitScreenMask(SimpleScreenMaskControl screenMask)
        {
            base.InitScreenMask(screenMask);
            // The edge thumbs of Deleted masks are disabled and given an arrow cursor, so their
            // edges do not look draggable.
            if (screenMask.Type == ScreenMaskType.Deleted)
            {
                screenMask.LeftThumb.IsEnabled = false;
                screenMask.RightThumb.IsEnabled = false;
                screenMask.LeftThumb.Cursor = Cursors.Arrow;
                screenMask.RightThumb.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Removes only Deleted masks, from both the canvas and _ScreenMasks, and leaves splice
        /// marks in place. The loop decrements i after each removal so that the child shifted into
        /// that index is checked. Every child of PlaybackCanvas is expected to be a
        /// SimpleScreenMaskControl, since the cast result is used without a null check.
        /// </summary>
        protected override void ClearScreenMasks()
        {
            for (int i = 0; i < PlaybackCanvas.Children.Count; i++)
            {
                SimpleScreenMaskControl control = PlaybackCanvas.Children[i] as SimpleScreenMaskControl;
                if (control.Type == ScreenMaskType.Deleted)
                {
                    PlaybackCanvas.Children.RemoveAt(i);
                    _ScreenMasks.Remove(control);
                    i--;
                }
            }
        }
        /// <summary>
        /// Same walk as ClearScreenMasks, but it removes only splice marks.
        /// </summary>
        protected virtual void ClearSpliceMarks()
        {
            for (int i = 0; i < PlaybackCanvas.Children.Count; i++)
            {
                SimpleScreenMaskControl control = PlaybackCanvas.Children[i] as SimpleScreenMaskControl;
                if (control.Type == ScreenMaskType.SpliceMark)
                {
                    PlaybackCanvas.Children.RemoveAt(i);
                    _ScreenMasks.Remove(control);
                    i--;
                }
            }
        }
        #endregion
        #endregion
    }
}
