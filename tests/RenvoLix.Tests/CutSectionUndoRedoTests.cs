/*
 * Runs the cut-section undo records against a plain list that stands for the edit track. Add and
 * Delete are handed to each record as the callbacks it calls to put a section back or take one
 * out, so the list shows exactly what undo and redo did. The manager and BatchUndoRedo are checked
 * for what each step leaves on the track and for the order in which a batch's steps are reversed
 * and replayed.
 */
using System.Collections.Generic;
using RenvoLix.CommonControls;
using RenvoLix.Utilities;
using Xunit;

namespace RenvoLix.Tests
{
    // Undo and redo of the edit track's cut sections, with the steps the track records.
    public class CutSectionUndoRedoTests
    {
        // The track's sections; Add and Delete stand where AddCutSectionWithoutUndoRedo and
        // DeleteCutSectionWithoutUndoRedo stand on the track (delete finds a section by its middle).
        private readonly List<KeyValuePair<CutSectionValue, ScreenMaskType>> _Track = new List<KeyValuePair<CutSectionValue, ScreenMaskType>>();
        private readonly CutSectionUndoRedoManager _Manager = new CutSectionUndoRedoManager();

        private bool Add(CutSectionValue cs, ScreenMaskType type)
        {
            _Track.Add(new KeyValuePair<CutSectionValue, ScreenMaskType>(cs, type));
            return true;
        }

        private bool Delete(CutSectionValue cs, ScreenMaskType type)
        {
            // A section is found by the middle of the given range and by its mask type: for 30..30
            // the middle is 30, which lies inside 20..40, but that section is passed over unless
            // its type also matches.
            double middle = (cs.StartValue + cs.EndValue) / 2;
            // FindIndex takes the first match, so with overlapping sections of one type only the
            // earliest added is removed.
            int i = _Track.FindIndex(s => s.Value == type && s.Key.StartValue <= middle && middle <= s.Key.EndValue);
            if (i < 0)
                return false;
            _Track.RemoveAt(i);
            return true;
        }

        /// <summary>
        /// Gives each section as "start..end:Type", joined by spaces, so a whole track state is
        /// compared as one string and an empty track is "".
        /// </summary>
        private string Sections()
        {
            return string.Join(" ", _Track.ConvertAll(s => s.Key.StartValue + ".." + s.Key.EndValue + ":" + s.Value));
        }

        [Fact]
        public void DeleteIsUndoneByAddingBackOnlyTheSectionOfItsType()
        {
            CutSectionValue cs = new CutSectionValue(30, 30);
            Add(new CutSectionValue(20, 40), ScreenMaskType.Deleted);
            // The delete is recorded after the fact: the SpliceMark at 30 is not on the track, so
            // undo adds it, and redo removes it again while the Deleted section sharing its middle
            // stays.
            _Manager.AddUndoRedo(new DeleteCutSectionUndoRedo(cs, ScreenMaskType.SpliceMark, Add, Delete));

            Assert.True(_Manager.Undo());
            Assert.Equal("20..40:Deleted 30..30:SpliceMark", Sections());
            Assert.True(_Manager.Redo());
            Assert.Equal("20..40:Deleted", Sections());
        }

        [Fact]
        public void ModifyPutsTheOldRangeBackAndTheNewOneAgain()
        {
            Add(new CutSectionValue(10, 50), ScreenMaskType.Kept);
            // The track already holds 10..50, the range after the change; the first range is the
            // one before it, which undo brings back in place of 10..50.
            _Manager.AddUndoRedo(new ModifyCutSectionUndoRedo(new CutSectionValue(10, 20), new CutSectionValue(10, 50), ScreenMaskType.Kept, Add, Delete));

            _Manager.Undo();
            Assert.Equal("10..20:Kept", Sections());
            _Manager.Redo();
            Assert.Equal("10..50:Kept", Sections());
        }

        [Fact]
        public void NewCutIsOneStepThatUndoesLastFirst()
        {
            // As NeworSelCutSectionAtPlayheadPos and EndCutting record a new cut: an append of
            // the empty section at the playhead, then its resize.
            BatchUndoRedo batch = new BatchUndoRedo();
            Assert.False(batch.CanUndo);
            batch.AddUndoRedo(new AppendCutSectionUndoRedo(new CutSectionValue(100, 100), ScreenMaskType.Deleted, Add, Delete));
            batch.AddUndoRedo(new ModifyCutSectionUndoRedo(new CutSectionValue(100, 100), new CutSectionValue(100, 180), ScreenMaskType.Deleted, Add, Delete));
            // The finished cut is put on the track before the batch goes to the manager, as the
            // track holds it once cutting has ended.
            Add(new CutSectionValue(100, 180), ScreenMaskType.Deleted);
            _Manager.AddUndoRedo(batch);

            // Undo of the batch reverses its steps last first: the resize turns 100..180 back into
            // 100..100, then undoing the append deletes that empty section, leaving nothing; redo
            // replays the append and then the resize.
            Assert.True(_Manager.Undo());
            Assert.Equal("", Sections());
            Assert.True(_Manager.Redo());
            Assert.Equal("100..180:Deleted", Sections());
        }
    }
}
