/*
 * Keeps crop, rotate and flip steps in an observable list and turns back and forward presses into
 * undo or redo callbacks. A back press that is not already undone reads the last two moves and
 * undoes the last. A second press, or CalculateNextMove, reapplies it. No move is removed here, so
 * undo reaches one step and IsBackClicked toggles.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace LandeTro.photo
{
    public class PhotoEditManager
    {
        public interface IPhotoEditManager
        {
            void OnBackToPhotoPreview();
            void OnUndoRotateAction(bool isPreviousZero, int degrees, int progress);
            void OnUndoFlipAction(PhotoEditMove.Flip flip);
            void OnChangeButtonIcon(bool isUndo);
            void OnRedoRotateAction(int degrees, int progress);
            void OnRedoFlipAction(PhotoEditMove.Flip flip);
            void OnUndoCropAction();
        }

        private ObservableCollection<PhotoEditMove> photoEditMoves = new ObservableCollection<PhotoEditMove>();
        public ObservableCollection<PhotoEditMove> PhotoEditMoves { get => photoEditMoves; set => photoEditMoves = value; }

        private bool isBackClicked;
        public bool IsBackClicked
        {
            get => isBackClicked;
            // Notifies the view on every assignment, even when the value is unchanged, so
            // photoEditManagerInterface must be set first.
            set
            {
                isBackClicked = value;
                photoEditManagerInterface.OnChangeButtonIcon(value);
            }
        }

        public IPhotoEditManager photoEditManagerInterface;
        private NotifyCollectionChangedEventHandler ChangeHandler;

        public bool isIOS;

        /// <summary>
        /// The handler is attached only to the initial list; a list assigned later through
        /// PhotoEditMoves does not raise it.
        /// </summary>
        public PhotoEditManager(IPhotoEditManager photoEditManagerInterface, NotifyCollectionChangedEventHandler handler)
        {
            this.photoEditManagerInterface = photoEditManagerInterface;
            photoEditMoves.CollectionChanged += handler;
        }

        public void CalculateBackMove()
        {
            // When already undone, a second back press reapplies the last move rather than undoing
            // further.
            if (IsBackClicked)
            {
                CalculateNextMove();
            }
            else if (PhotoEditMoves != null && PhotoEditMoves.Count > 1)
            {
                IsBackClicked = true;
                PhotoEditMove before = PhotoEditMoves[PhotoEditMoves.Count - 2];
                PhotoEditMove last = PhotoEditMoves[PhotoEditMoves.Count - 1];
                // A crop as the last move is undone on its own; otherwise the type of the move
                // before it picks the callback.
                if (last.EditType != PhotoEditMove.PhotoEditType.ImageCrop)
                {
                    switch (before.EditType)
                    {
                        case PhotoEditMove.PhotoEditType.ImageCrop:
                            //previous move was Crop
                            photoEditManagerInterface.OnUndoCropAction();
                            break;
                        // With a previous Rotate 90 at seek 40 and a last Rotate 180, this calls
                        // OnUndoRotateAction(false, -180, 40).
                        case PhotoEditMove.PhotoEditType.ImageRotate:
                            //previous move was Rotate
                            photoEditManagerInterface.OnUndoRotateAction(before.Rotation == 0, -last.Rotation, before.SeekBarPosition);
                            break;
                        case PhotoEditMove.PhotoEditType.ImageSlide:
                            //previous move was Flip
                            if (isIOS)
                            {
                                photoEditManagerInterface.OnUndoFlipAction(last.FlipDirection);
                            }
                            else
                            {
                                photoEditManagerInterface.OnUndoFlipAction(before.FlipDirection);
                            }
                            break;
                    }
                }
                else
                {
                    //last move was Crop
                    photoEditManagerInterface.OnUndoCropAction();
                }
            }
            else if (PhotoEditMoves != null && PhotoEditMoves.Count == 1)
            {
                // With one move, only a crop is undone, and IsBackClicked stays false, so the next
                // back press runs this branch again.
                PhotoEditMove last = PhotoEditMoves[PhotoEditMoves.Count - 1];
                if (last != null && last.EditType == PhotoEditMove.PhotoEditType.ImageCrop)
                {
                    photoEditManagerInterface.OnUndoCropAction();
                }
            }
            else
            {
                // An empty or null list has nothing to undo, so the view returns to the photo
                // preview.
                photoEditManagerInterface.OnBackToPhotoPreview();
            }
        }

        public void CalculateNextMove()
        {
            // With no moves this does nothing and leaves IsBackClicked unchanged; a crop as the
            // last move clears the back state without a redo callback.
            if (PhotoEditMoves != null && PhotoEditMoves.Count > 0)
            {
                IsBackClicked = false;
                PhotoEditMove lastMove = PhotoEditMoves[PhotoEditMoves.Count - 1];
                switch (lastMove.EditType)
                {
                    case PhotoEditMove.PhotoEditType.ImageRotate:
                        //last move was Rotate
                        photoEditManagerInterface.OnRedoRotateAction(lastMove.Rotation, lastMove.SeekBarPosition);
                        break;
                    case PhotoEditMove.PhotoEditType.ImageSlide:
                        //last move was Flip
                        photoEditManagerInterface.OnRedoFlipAction(lastMove.FlipDirection);
                        break;
                }
            }
        }

        /// <summary>
        /// Gives minus the distance when both values share a sign, with zero counted as positive,
        /// and the plain distance when the signs differ: (90, 30) and (-90, -30) give -60, while
        /// (90, -30) and (-30, 90) give 120.
        /// </summary>
        public int CalculateRotationDifference(int first, int second)
        {
            if (first > second)
            {
                return first >= 0 ? second >= 0 ? second - first : first - second : second >= 0 ? second - first : -(first - second);
            }
            else
            {
                return second >= 0 ? first >= 0 ? first - second : second - first : first >= 0 ? first - second : -(second - first);
            }
        }
    }
}
