using System.Collections.Generic;
using RenvoLix.Model;
using RenvoLix.Utilities;

namespace RenvoLix.CommonControls
{
    /// <summary>
    /// Adds or deletes a cut section of a type on the track, without recording it; true when done.
    /// </summary>
    public delegate bool OperCutSection(CutSectionValue cutSection, ScreenMaskType type);

    /// <summary>
    /// The track's undo and redo of cut-section edits: the model's UndoRedoManager under the names
    /// the edit track calls.
    /// </summary>
    public class CutSectionUndoRedoManager : UndoRedoManager
    {
        public void AddUndoRedo(IUndoRedo undoRedo)
        {
            Operate(undoRedo);
        }

        public bool Undo()
        {
            return UndoLast();
        }

        public bool Redo()
        {
            return RedoLast();
        }
    }

    /// <summary>
    /// Several edits taken as one step: undone last first, redone first first.
    /// </summary>
    public class BatchUndoRedo : IUndoRedo
    {
        private List<IUndoRedo> _UndoRedos = new List<IUndoRedo>();

        public void AddUndoRedo(IUndoRedo undoRedo)
        {
            _UndoRedos.Add(undoRedo);
        }

        public bool CanUndo
        {
            get { return _UndoRedos.Count > 0; }
        }

        public bool Undo()
        {
            bool result = true;
            for (int i = _UndoRedos.Count - 1; i >= 0; i--)
                result &= _UndoRedos[i].Undo();
            return result;
        }

        public bool Redo()
        {
            bool result = true;
            foreach (IUndoRedo undoRedo in _UndoRedos)
                result &= undoRedo.Redo();
            return result;
        }
    }

    /// <summary>
    /// A cut section that was added: undo deletes it, redo adds it again.
    /// </summary>
    public class AppendCutSectionUndoRedo : IUndoRedo
    {
        private CutSectionValue _CutSection;
        private ScreenMaskType _Type;
        private OperCutSection _Add;
        private OperCutSection _Delete;

        public AppendCutSectionUndoRedo(CutSectionValue cutSection, ScreenMaskType type, OperCutSection add, OperCutSection delete)
        {
            _CutSection = cutSection;
            _Type = type;
            _Add = add;
            _Delete = delete;
        }

        public bool Undo()
        {
            return _Delete(_CutSection, _Type);
        }

        public bool Redo()
        {
            return _Add(_CutSection, _Type);
        }
    }

    /// <summary>
    /// A cut section that was deleted: undo adds it back, redo deletes it again (an append with
    /// the two operations swapped).
    /// </summary>
    public class DeleteCutSectionUndoRedo : AppendCutSectionUndoRedo
    {
        public DeleteCutSectionUndoRedo(CutSectionValue cutSection, ScreenMaskType type, OperCutSection add, OperCutSection delete)
            : base(cutSection, type, delete, add)
        {
        }
    }

    /// <summary>
    /// A cut section whose range changed: undo puts the old range back in place of the new one,
    /// redo the new in place of the old.
    /// </summary>
    public class ModifyCutSectionUndoRedo : IUndoRedo
    {
        private AppendCutSectionUndoRedo _Old;
        private AppendCutSectionUndoRedo _New;

        public ModifyCutSectionUndoRedo(CutSectionValue oldCutSection, CutSectionValue newCutSection, ScreenMaskType type, OperCutSection add, OperCutSection delete)
        {
            _Old = new DeleteCutSectionUndoRedo(oldCutSection, type, add, delete);
            _New = new AppendCutSectionUndoRedo(newCutSection, type, add, delete);
        }

        public bool Undo()
        {
            return _New.Undo() && _Old.Undo();
        }

        public bool Redo()
        {
            return _Old.Redo() && _New.Redo();
        }
    }
}
