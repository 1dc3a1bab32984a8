/*
 * Presents the editing track in "keep" mode, where screen masks mark the parts to keep rather than
 * the parts to cut. The base control works on cut sections, so section arrays passed in or out are
 * turned into their complement over Minimum..Maximum by ReverseCutSections. Masks that are too
 * short or too close to the start are checked after cutting, dragging or a popup "Restore". Such
 * masks are widened, accepted or deleted, with an alert. Accepted popup additions are recorded for
 * undo, and popup captions switch between deleting a kept mask and restoring an area outside the
 * masks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using RenvoLix.Utilities;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// KeepEditTrackControl
    /// </summary>
    /// 
    internal class KeepEditTrackControl : EditTrackControl
    {
        /// <summary>
        /// Keep mode shows only the pinstripe background and tags new masks as kept sections.
        /// </summary>
        protected override void SetBackground()
        {
            NoneBG.Visibility = Visibility.Hidden;
            PinstripeBG.Visibility = Visibility.Visible;
            OrangeBG.Visibility = Visibility.Hidden;

            _ScreenMaskType = ScreenMaskType.Kept;
        }

        /// <summary>
        /// Callers pass cut sections, while the masks drawn here are kept sections, so the cuts are
        /// inverted first.
        /// </summary>
        protected override void SetCutSections(CutSectionValue[] cutSections)
        {
            base.SetCutSections(ReverseCutSections(cutSections));
        }
        /// <summary>
        /// Inverts the sections the base reports back into cut sections, so callers get the same
        /// form they passed in.
        /// </summary>
        protected override CutSectionValue[] GetCutSections()
        {
            return ReverseCutSections(base.GetCutSections());
        }
        /// <summary>
        /// The old cut layout is inverted to match the kept masks being animated.
        /// </summary>
        public override void AnimateCutSectionsAndPlayhead(CutSectionValue[] oldCutSections, double oldWidthPerValue, double oldPlayheadPos)
        {
            base.AnimateCutSectionsAndPlayhead(ReverseCutSections(oldCutSections), oldWidthPerValue, oldPlayheadPos);
        }

        /// <summary>
        /// Masks here are kept areas, so the playhead is on a cut exactly when no mask covers its
        /// value.
        /// </summary>
        protected override void SetIsOnCut()
        {
            double pos = Canvas.GetLeft(PlayheadThumb);
            double value = PlaybackPosToValue(pos);
            IsOnCut = (GetScreenMaskByValue(value) == null);
        }

        /// <summary>
        /// Returns the gaps between the given sections within Minimum..Maximum as inclusive ranges.
        /// It returns null when there are no sections or when one section covers the whole range.
        /// Example with Minimum 0, Maximum 100 and sections 10–20 and 40–50: the result is 0–9,
        /// 21–39 and 51–100. The gaps come out right only when the input is in ascending order.
        /// </summary>
        private CutSectionValue[] ReverseCutSections(CutSectionValue[] cutSections)
        {
            if (cutSections == null || cutSections.Length <= 0)
            {
                return null;
            }

            List<CutSectionValue> reversed = new List<CutSectionValue>();
            if (cutSections.Length == 1 &&
                cutSections[0].StartValue == Minimum &&
                cutSections[0].EndValue == Maximum)
            {
                return null;
            }

            // CutSectionValue is a value type, since its fields are set on an unassigned local, so
            // each Add stores a copy and this one local can be reused for every gap.
            CutSectionValue cutSection;
            // A gap before the first section exists only when that section starts after Minimum.
            if (cutSections[0].StartValue - Minimum > 0)
            {
                cutSection.StartValue = Minimum;
                cutSection.EndValue = cutSections[0].StartValue - 1;
                reversed.Add(cutSection);
            }
            for (int i = 0; i < cutSections.Length-1; i++)
            {
                // Each inner gap runs from one past the previous end to one before the next start.
                // Sections 10–20 and 21–30 give 21–20, which is skipped.
                cutSection.StartValue = cutSections[i].EndValue + 1;
                cutSection.EndValue = cutSections[i+1].StartValue - 1;
                if (cutSection.StartValue > cutSection.EndValue) continue;  // avoid reversed zero length item which is possible for the head item in some cases.
                reversed.Add(cutSection);
            }
            // A trailing gap exists only when the last section ends before Maximum.
            if (Maximum - cutSections[cutSections.Length-1].EndValue > 0)
            {
                cutSection.StartValue = cutSections[cutSections.Length - 1].EndValue + 1;
                cutSection.EndValue = Maximum;
                reversed.Add(cutSection);
            }

            return reversed.ToArray();
        }

        #region Override Function:Popup
        /// <summary>
        /// The caption is set before the base setup runs.
        /// </summary>
        protected override void InitPopup()
        {
            PopupText.Content = Application.Current.Resources["Delete"] as string;
            base.InitPopup();
        }
        /// <summary>
        /// Outside the masks the popup offers to restore that area as a kept section, so the
        /// caption is set after the base call and replaces whatever it set.
        /// </summary>
        protected override void ShowPopupOnPlaybackGrid()
        {
            base.ShowPopupOnPlaybackGrid();
            PopupText.Content = Application.Current.Resources["Restore"] as string;
        }
        /// <summary>
        /// On a kept mask the popup offers to delete it, again overriding the base caption.
        /// </summary>
        protected override void ShowPopupOnScreenMask(SimpleScreenMaskControl sm)
        {
            base.ShowPopupOnScreenMask(sm);
            PopupText.Content = Application.Current.Resources["Delete"] as string;
        }

        #endregion

        #region Override Function:JudgeScreenMask
        /// <summary>
        /// Checks a kept mask just made or resized against ValidValueDistance and returns false
        /// when the mask had to be removed. A mask starting at Minimum is judged by where the next
        /// mask starts, or by Maximum. A mask with a previous neighbour whose left edge lies within
        /// the distance of Minimum gets that edge moved to Minimum + ValidValueDistance. A shorter
        /// mask is accepted if it touches a neighbour and widened otherwise. With silent true the
        /// same changes happen without alert dialogs.
        /// </summary>
        protected override bool JudgeScreenMaskWhenCutting(SimpleScreenMaskControl sm, bool silent)
        {
            SimpleScreenMaskControl prev = GetPreviousScreenMask(sm);
            SimpleScreenMaskControl next = GetNextScreenMask(sm);
            double maskLeftValue = PlaybackPosToValue(GetLeftEdgePosition(sm));
            double maskRightValue = PlaybackPosToValue(GetRightEdgePosition(sm));
            string warnMsg;
            string errMsg = string.Empty;
            double nextMaskStartValue;
            if (maskLeftValue == Minimum)
            {
                // "too close to the begin" when next session is too short
                if (next != null)
                {
                    nextMaskStartValue = PlaybackPosToValue(GetLeftEdgePosition(next));
                }
                else
                {
                    nextMaskStartValue = Maximum;
                }
                // Example with Minimum 0 and ValidValueDistance 10: a next mask starting at 6
                // fails this check, so this mask is deleted.
                if (nextMaskStartValue < Minimum + ValidValueDistance)
                {
                    warnMsg = String.Format(Application.Current.Resources["Warning_TooCloseToBegin"] as string, ValidValueDistance);
                    errMsg = warnMsg + "\r\n" + Application.Current.Resources["Error_CannotAjust"];
                    OnAnimationStarted();
                    if (!silent)
                        UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, errMsg, AlertDialog.AlertButtons.AB_OK);
                    DelScreenMask(sm);
                    OnAnimationCompleted();
                    return false;
                }
                return true;
            }

            if (prev != null && maskLeftValue < Minimum + ValidValueDistance)
            {
                // "too close to the begin" from prior session
                // automatically append keep
                warnMsg = String.Format(Application.Current.Resources["Warning_TooCloseToBegin"] as string, ValidValueDistance);
                // Example with Minimum 0, ValidValueDistance 10 and a mask from 4 to 30: the left
                // edge moves to 10, leaving 20, which passes. A mask from 4 to 15 would leave 5
                // and is deleted.
                double newMaskLeftValue = Minimum + ValidValueDistance;
                if (maskRightValue - newMaskLeftValue < ValidValueDistance)
                {
                    // keep session and next session is too short
                    OnAnimationStarted();
                    if (!silent)
                    {
                        errMsg = warnMsg + "\r\n" + Application.Current.Resources["Error_CannotAjust"];
                        UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, errMsg, AlertDialog.AlertButtons.AB_OK);
                    }
                    DelScreenMask(sm);
                    OnAnimationCompleted();
                    return false;
                }
                else
                {
                    errMsg = warnMsg + "\r\n" + Application.Current.Resources["Warning_AutoAjust"];
                    OnAnimationStarted();
                    sm.StartLeftFlashTimeline();
                    if (!silent)
                        UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, errMsg, AlertDialog.AlertButtons.AB_OK);

                    double newMaskLeftX = ValueToPlaybackPos(newMaskLeftValue);
                    double nextMaskLeftX = newMaskLeftX;
                    // Anchoring the center on the right edge lets AjustScreenMasks move the left
                    // edge from its old position to the new one.
                    MoveCenterToRight(sm);
                    // AjustScreenMasks may shift the target position through the ref argument. Any
                    // change from the requested position counts as failure and the mask is
                    // removed.
                    if (!AjustScreenMasks(sm, ValueToPlaybackPos(maskLeftValue), ref nextMaskLeftX) || nextMaskLeftX != newMaskLeftX)   // nextMaskLeftX changed
                    {
                        if (!silent)
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["Warning_AjustFailed"] as string, AlertDialog.AlertButtons.AB_OK);
                        sm.EndLeftFlashTimeline();
                        DelScreenMask(sm);
                        OnAnimationCompleted();
                        return false;
                    }
                    else
                    {
                        sm.EndLeftFlashTimeline();
                        OnAnimationCompleted();
                    }
                    return true;
                }

            }
            if (maskRightValue - maskLeftValue < ValidValueDistance)
            {
                // "too close"
                warnMsg = String.Format(Application.Current.Resources["Warning_TooClose"] as string, ValidValueDistance);
                // if combined with prior and next affix, no warn needed
                if (prev != null)
                {
                    double prevMaskRightValue = PlaybackPosToValue(GetRightEdgePosition(prev));
                    // A gap of at most one value means the mask continues straight on from its
                    // neighbour, so the short length needs no fix.
                    if (maskLeftValue - prevMaskRightValue <= 1)    // one cut + one keep
                    {
                        return true;
                    }
                }
                if (next != null)
                {
                    nextMaskStartValue = PlaybackPosToValue(GetLeftEdgePosition(next));
                    if (nextMaskStartValue - maskRightValue <= 1)
                    {
                        return true;
                    }
                }

                // automatically append keep
                errMsg = warnMsg + "\r\n" + Application.Current.Resources["Warning_AutoAjust"];
                OnAnimationStarted();
                sm.StartLeftFlashTimeline();
                sm.StartRightFlashTimeline();
                if (!silent)
                    UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, errMsg, AlertDialog.AlertButtons.AB_OK);
                // A center on the left edge marks a drag of the right edge, so widening tries the
                // right side first and falls back to the left. The next branch does the reverse.
                if (sm.CenterPosition == GetLeftEdgePosition(sm))  // dragged right edge
                {
                    if (!AjustRightRange(sm) && !AjustLeftRange(sm))
                    {
                        if (!silent)
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["Warning_AjustFailed"] as string, AlertDialog.AlertButtons.AB_OK);
                        sm.EndLeftFlashTimeline();
                        sm.EndRightFlashTimeline();
                        DelScreenMask(sm);
                        OnAnimationCompleted();
                        return false;
                    }
                }
                else if (sm.CenterPosition == GetRightEdgePosition(sm))        // dragged left edge
                {
                    if (!AjustLeftRange(sm) && !AjustRightRange(sm))
                    {
                        OnAnimationStarted();
                        if (!silent)
                            UtilityFunctions.ShowAlertDialog(Application.Current.MainWindow, Application.Current.Resources["ApplicationName"] as string, Application.Current.Resources["Warning_AjustFailed"] as string, AlertDialog.AlertButtons.AB_OK);
                        sm.EndLeftFlashTimeline();
                        sm.EndRightFlashTimeline();
                        DelScreenMask(sm);
                        OnAnimationCompleted();
                        return false;
                    }
                }
                // Reached after a successful widening, and also when the center sits on neither
                // edge, in which case no widening is tried.
                sm.EndLeftFlashTimeline();
                sm.EndRightFlashTimeline();
                OnAnimationCompleted();
            }
            return true;
        }

        /// <summary>
        /// AjustLeftRange moves the left edge left so that the section gets the valid length.
        /// </summary>
        private bool AjustLeftRange(SimpleScreenMaskControl sm)
        {
            double maskLeftValue = PlaybackPosToValue(GetLeftEdgePosition(sm));
            double maskRightValue = PlaybackPosToValue(GetRightEdgePosition(sm));
            // Widening is tried only when the room left of the mask, converted to a value, is at
            // least ValidValueDistance.
            if (PlaybackPosToValue(sm.MaxLeftRange) >= ValidValueDistance)
            {
                // Example: a right edge at 50 with ValidValueDistance 10 puts the new left edge at
                // 40.
                double newMaskLeftValue = maskRightValue - ValidValueDistance;
                double newMaskLeftX = ValueToPlaybackPos(newMaskLeftValue);
                double nextMaskLeftX = newMaskLeftX;
                // The right edge stays fixed while the left edge is moved from its old position.
                MoveCenterToRight(sm);
                // Success needs AjustScreenMasks to return true and to leave the requested
                // position unchanged.
                if (!AjustScreenMasks(sm, ValueToPlaybackPos(maskLeftValue), ref nextMaskLeftX) || nextMaskLeftX != newMaskLeftX)   // nextMaskLeftX changed
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// AjustRightRange moves the right edge right so that the section gets the valid length.
        /// </summary>
        private bool AjustRightRange(SimpleScreenMaskControl sm)
        {
            double maskLeftValue = PlaybackPosToValue(GetLeftEdgePosition(sm));
            double maskRightValue = PlaybackPosToValue(GetRightEdgePosition(sm));
            // Mirrors AjustLeftRange and needs at least ValidValueDistance of room to the right.
            if (PlaybackPosToValue(sm.MaxRightRange) >= ValidValueDistance)
            {
                // Example: a left edge at 40 with distance 10 puts the new right edge at 50.
                double newMaskRightValue = maskLeftValue + ValidValueDistance;
                double newMaskRightX = ValueToPlaybackPos(newMaskRightValue);
                double nextMaskLeftX = newMaskRightX;
                MoveCenterToLeft(sm);
                // Here the old right edge is passed as the position being moved.
                if (!AjustScreenMasks(sm, ValueToPlaybackPos(maskRightValue), ref nextMaskLeftX) || nextMaskLeftX != newMaskRightX)   // nextMaskLeftX changed
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// After the base handling, a popup on a kept mask removes that mask's section. A popup
        /// elsewhere adds a kept section spanning the free area around the playhead position.
        /// </summary>
        protected override void ExecutePopup()
        {
            base.ExecutePopup();
            if (_PopupTarget is SimpleScreenMaskControl)
            {
                SimpleScreenMaskControl sm = _PopupTarget as SimpleScreenMaskControl;
                DeleteCutSection(GetCutSectionFromScreenMask(sm), sm.Type);
            }
            else
            {
                CutSectionValue cutSection;
                double maskLeftX, maskRightX;
                GetKeepLeftRightEdge(out maskLeftX, out maskRightX);
                // Edges inside the track are shifted inward by one value, so edges at values 20
                // and 60 give 21–59. At 0 or MaxPlaybackTrackWidth the edge value itself is used.
                cutSection.StartValue = PlaybackPosToValue(maskLeftX) + (maskLeftX == 0 ? 0 : 1);
                cutSection.EndValue = PlaybackPosToValue(maskRightX) - (maskRightX == MaxPlaybackTrackWidth ? 0 : 1);
                // The section is added without undo first so it can be judged. A rejected mask is
                // deleted by JudgeScreenMaskWhenCutting and leaves no undo entry.
                AddCutSectionWithoutUndoRedo(cutSection, _ScreenMaskType);
                if (_CurrentScreenMask != null)
                {
                    if (JudgeScreenMaskWhenCutting(_CurrentScreenMask, false))
                    {
                        // Only an accepted section is recorded for undo and counted as a change.
                        _UndoRedoManager.AddUndoRedo(new AppendCutSectionUndoRedo(cutSection, _ScreenMaskType, AddCutSectionWithoutUndoRedo, DeleteCutSectionWithoutUndoRedo));
                        _DirtyCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Dragged masks go through the same checks as cut ones, with alerts shown.
        /// </summary>
        protected override bool JudgeScreenMaskWhenDragging(SimpleScreenMaskControl sm)
        {
            return JudgeScreenMaskWhenCutting(sm, false);
        }

    }//KeepEditTrackControl

}
