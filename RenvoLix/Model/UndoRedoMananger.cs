using System.Collections.Generic;


using System.Collections;

using RenvoLix.Model.VideoCoreAdapter;

namespace RenvoLix.Model
{
    /// <summary>
    /// This class maintains UndoRedo stacks and manage Undos and Redos.
    /// </summary>
    public class UndoRedoManager
    {
        #region Undo and Redo
        /// <summary>
        /// Undo last operation
        /// </summary>
        /// <returns>returns true if undo operation was successed, false otherwise</returns>
        public bool UndoLast()
        {
            if (!CanUndo)
            {
                return false;
            }
            // The operation moves to the redo stack before Undo runs, so it moves even if Undo
            // returns false or throws.
            IUndoRedo operation = (IUndoRedo)m_UndoStack.Pop();
            m_RedoStack.Push(operation);
            return operation.Undo();
        }

        /// <summary>
        /// Redo last operation (last means the last operation before any Undo calls)
        /// </summary>
        /// <returns>returns true if redo operation was successed, false otherwise</returns>
        public bool RedoLast()
        {
            if (!CanRedo)
            {
                return false;
            }
            // Mirror of UndoLast: the operation returns to the undo stack before Redo runs.
            IUndoRedo operation = (IUndoRedo)m_RedoStack.Pop();
            m_UndoStack.Push(operation);
            return operation.Redo();
        }
        #endregion
        #region Queries
        /// <summary>
        /// Check availability of Undo operation
        /// </summary>
        public virtual bool CanUndo
        {
            get
            {
                return (m_UndoStack.Count > 0);
            }
        }
        /// <summary>
        /// Check availability of Redo operation
        /// </summary>
        public virtual bool CanRedo
        {
            get
            {
                return (m_RedoStack.Count > 0);
            }
        }
        #endregion

        #region Request For Operations
        /// <summary>
        /// Clear operations recorded.(Undo and Redo clear for new movie)
        /// </summary>
        public void ClearOperations()
        {
            // Used for a new movie; recorded operations keep the Document they were made with.
            m_UndoStack.Clear();
            m_RedoStack.Clear();
        }

        /// <summary>
        /// record operation into stack.
        /// </summary>
        /// <param name="obj"> IUndoRedo object to memory operation stack.</param>
        public void Operate(IUndoRedo obj)
        {
            m_UndoStack.Push(obj);
            // A new edit discards the redo history, so after undoing and then editing, the undone
            // steps can no longer be redone.
            m_RedoStack.Clear();
        }
        #endregion
        #region members
        private System.Collections.Stack m_UndoStack = new System.Collections.Stack();
        private System.Collections.Stack m_RedoStack = new System.Collections.Stack();
        #endregion

    }

    /// <summary>
    /// Native timeline operation.
    /// only can be undone by call *Editmovie.undolast();*
    /// </summary>
    public class NativeOperation : IUndoRedo
    {
        /// <summary>
        /// Each operation below pairs with exactly one native edit step, undone or redone through
        /// EditMovie. All return true unless the native call throws.
        /// </summary>
        public NativeOperation(Document doc)
        { m_doc = doc; }

        #region IUndoRedo members
        public bool Undo()
        {
            m_doc.EditMovie.UndoLast();
            return true;
        }

        public bool Redo()
        {
            m_doc.EditMovie.RedoLast();
            return true;
        }
        #endregion

        private Document m_doc;
    }
    /// <summary>
    /// Add photos operation.
    /// </summary>
    public class AddPhotoOperation : IUndoRedo
    {
        public AddPhotoOperation(Document doc)
        {
            _Doc = doc;
        }

        #region IUndoRedo Members

        /// <summary>
        /// Removes the last _Paths.Length photos, so the added photos must still sit at the end of
        /// m_arrPhotos. RecordAddedPhotos must have run first, or _Paths is null and this throws.
        /// </summary>
        public bool Undo()
        {
            // undo native movie change.
            _Doc.EditMovie.UndoLast();

            // Remove photos from the photo list.
            _Doc.m_arrPhotos.RemoveRange(_Doc.m_arrPhotos.Count - _Paths.Length, _Paths.Length);
            return true;
        }

        /// <summary>
        /// Appends the same paths again at the end, restoring what Undo removed.
        /// </summary>
        public bool Redo()
        {
            // redo native movie change.
            _Doc.EditMovie.RedoLast();

            // Add photos to the photo list.
            _Doc.m_arrPhotos.AddRange(_Paths);
            return true;

        }

        #endregion

        /// <summary>
        /// Record changes of adding picture.
        /// Must call when add/delete/clear pictures
        /// </summary>
        /// <param name="paths"></param>
        public void RecordAddedPhotos(string[] paths)
        {
            // store the photos information
            _Paths = paths;
        }
        #region Member Variable
        Document _Doc;

        string[] _Paths;
        #endregion

    }
    /// <summary>
    /// Delete photos operation.
    /// </summary>
    public class DeletePhotoOperation : IUndoRedo
    {
        public DeletePhotoOperation(Document doc)
        {
            m_doc = doc;
        }

        #region IUndoRedo members

        public bool Undo()
        {
            // The photo goes back at its recorded index; m_pos must lie between 0 and
            // m_arrPhotos.Count, where Count appends.
            m_doc.m_arrPhotos.Insert(m_pos, m_path);
            m_doc.EditMovie.UndoLast(); 
            return true;
        }

        public bool Redo()
        {
            // Removes whatever is now at m_pos, which is the deleted photo only if the list
            // matches its state after the original delete.
            m_doc.m_arrPhotos.RemoveAt(m_pos);
            m_doc.EditMovie.RedoLast();
            return true;

        }

        #endregion
        /// <summary>
        /// Prepare for undoing.
        /// Must be called when del involves a picture!
        /// </summary>
        /// <param name="pos">the picture's position in the container</param>
        /// <param name="path">picture's disk </param>
        public void RecordDeletedPhoto(int pos, string path)
        {
            // One position and path per operation, so each deleted photo needs its own
            // DeletePhotoOperation.
            m_pos = pos;
            m_path = path;
        }
     
        private Document m_doc;
        /// <summary>
        /// Remember the position of the picture in sequence or list;
        /// </summary>
        private int m_pos;
        /// <summary>
        /// Remember the path of the picture;
        /// </summary>
        private string m_path;
    }

    /// <summary>
    /// Undo/Redo transitions.
    /// </summary>
    public class TransitionOperation : IUndoRedo
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="doc">document.</param>
        public TransitionOperation(Document doc)
        {
            m_doc = doc;
        }

        #region IUndoRedo members

        /// <summary>
        /// Implementation of undo operation.
        /// </summary>
        /// <returns>return true if succeeded.</returns>
        public bool Undo()
        {
            // The document's mode is restored before the native undo. If RecordTransitons was
            // never called, both modes hold the enum's default value.
            m_doc.TransitionMode = m_oldTransition;

            // undo native movie change.
            m_doc.EditMovie.UndoLast();

            return true;
        }

        /// <summary>
        /// Implementation of redo operation.
        /// </summary>
        /// <returns>return true if succeeded.</returns>
        public bool Redo()
        {
            m_doc.TransitionMode = m_newTransition;

            // redo native movie change.
            m_doc.EditMovie.RedoLast();
            return true;
        }


        #endregion

        #region Record Operation
        /// <summary>
        /// Record operation.
        /// </summary>
        /// <param name="oldStyle">old transition style.</param>
        /// <param name="newStyle">new transition style.</param>
        public void RecordTransitons(TRANSITION_MODE oldStyle, TRANSITION_MODE newStyle)
        {
            m_oldTransition = oldStyle;
            m_newTransition = newStyle;
        }
        #endregion

        #region Data for operations
        private Document m_doc;

        TRANSITION_MODE m_oldTransition;
        TRANSITION_MODE m_newTransition;
        #endregion
    }

    /// <summary>
    /// Arrangement change undo redo operation.
    /// </summary>
    public class ArrangeOperation : IUndoRedo
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="doc">document.</param>
        public ArrangeOperation(Document doc)
        {
            m_doc = doc;
        }

        #region IUndoRedo members
        /// <summary>
        /// Implementation of undo operation.
        /// </summary>
        /// <returns>return true if could do undo successfully.</returns>
        public bool Undo()
        {
            // Same pattern as TransitionOperation: slide mode first, then the native step;
            // unrecorded modes hold the enum default.
            m_doc.SlideMode = m_oldSlideMode;

            // undo native movie change.
            m_doc.EditMovie.UndoLast();

            return true;
        }
        /// <summary>
        /// Implementation of redo operation.
        /// </summary>
        /// <returns>return true if could do redo successfully.</returns>
        public bool Redo()
        {
            m_doc.SlideMode = m_newSlideMode;

            // redo native movie change.
            m_doc.EditMovie.RedoLast();

            return true;
        }


        #endregion

        #region Record Operation
        /// <summary>
        /// Record operation.
        /// </summary>
        /// <param name="oldSlideMode">old slideshow style.</param>
        /// <param name="newSlideMode">new slideshow style.</param>
        public void RecordSlideMode(SLIDESHOW_MODE oldSlideMode, SLIDESHOW_MODE newSlideMode)
        {
            m_oldSlideMode = oldSlideMode;
            m_newSlideMode = newSlideMode;
        }
        #endregion

        #region Data for operations
        private Document m_doc;

        SLIDESHOW_MODE m_oldSlideMode;
        SLIDESHOW_MODE m_newSlideMode;
        #endregion
    }
}
