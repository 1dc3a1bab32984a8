using RenvoLix.Utilities;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Track of the preview, where the cut sections are already taken out of the movie. Each cut
    /// section of the document is shown as a mark, with no width, where it was taken out.
    /// </summary>
    internal class PreviewTrackControl : TrackControlWithCutSection
    {
        public PreviewTrackControl()
        {
            _ScreenMaskType = ScreenMaskType.PreviewMark;
        }

        /// <summary>
        /// The document's cut sections, in edit values and sorted by start. Example: [10..20] and
        /// [40..60] give marks at 10 and at 40 - 11 = 29.
        /// </summary>
        public CutSectionValue[] DocumentCutSections
        {
            set
            {
                CutSectionValue[] marks = null;
                if (value != null)
                {
                    marks = new CutSectionValue[value.Length];
                    double removed = 0;
                    for (int i = 0; i < value.Length; i++)
                    {
                        marks[i].StartValue = marks[i].EndValue = value[i].StartValue - removed;
                        removed += GetCutSectionValueWidth(value[i]);
                    }
                }
                CutSections = marks;
            }
        }

        /// <summary>
        /// The edit value of the playhead: the reverse of EditTrackControl.GetPreviewValue. Each
        /// cut section that starts at or before the value found so far adds its width. Example:
        /// Value 14 with [10..20] gives 25.
        /// </summary>
        public double GetEditValue(CutSectionValue[] cutSections)
        {
            double editValue = Value;
            for (int i = 0; i < cutSections.Length && cutSections[i].StartValue <= editValue; i++)
            {
                editValue += GetCutSectionValueWidth(cutSections[i]);
            }
            return editValue;
        }
    }
}
