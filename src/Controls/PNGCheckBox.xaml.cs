/*
 * Implements a check box drawn as an image whose picture follows three pointer states (resting,
 * hovered, pressed), each in a checked and an unchecked form, for six images in all. Each position
 * setter turns its position string and the shared source string into an ImageSource through
 * Utils.GetImage, caches it, and then calls ChangeState to repaint. The image_ mouse handlers feed
 * the virtual On* methods, which update the _isMouseOver and _isMouseDown flags before calling
 * ChangeState. A press followed by a release while the pointer is still over the image flips the
 * checked value and raises Click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;

namespace Hitori.Controls
{
    /// <summary>
    /// Interaction logic for PNGCheckBox.xaml
    /// </summary>
    [DefaultEvent("Click")]
    public partial class PNGCheckBox : UserControl
    {

        /// <summary>
        /// Checked only in image_MouseDown, so while it is false no new press can start.
        /// </summary>
        bool _isEnabled = true;
        bool _isChecked = false;
        /// <summary>
        /// Pointer flags read by ChangeState; _isMouseDown is cleared on leave and after a
        /// completed click, so a press dragged off the image never toggles.
        /// </summary>
        bool _isMouseOver = false;
        bool _isMouseDown = false;
        /// <summary>
        /// Cached images, one per visual state, each rebuilt when its own position changes, and for
        /// the unchecked three also when the source changes.
        /// </summary>
        System.Windows.Media.ImageSource _baseImgSrc;
        System.Windows.Media.ImageSource _overImgSrc;
        System.Windows.Media.ImageSource _clickImgSrc;
        System.Windows.Media.ImageSource _checkedBaseImgSrc;
        System.Windows.Media.ImageSource _checkedOverImgSrc;
        System.Windows.Media.ImageSource _checkedClickImgSrc;
        string _sourceImg;
        string _basePosition;
        string _overPosition;
        string _clickPosition;
        string _checkedBasePosition;
        string _checkedOverPosition;
        string _checkedClickPosition;

        /// <summary>
        /// Setting the source rebuilds only the three unchecked images. The checked images are
        /// built only by their own setters from whatever _sourceImg holds at that moment, so set
        /// this before the checked positions.
        /// </summary>
        public string _SourceImg
        {
            get { return _sourceImg; }
            set
            {
                _sourceImg = value;
                _baseImgSrc = Utils.GetImage(_basePosition, _sourceImg);
                _overImgSrc = Utils.GetImage(_overPosition, _sourceImg);
                _clickImgSrc = Utils.GetImage(_clickPosition, _sourceImg);
                ChangeState();
            }
        }

        /// <summary>
        /// Every position setter follows the same steps: store the value, rebuild that one image
        /// from the current source, then repaint.
        /// </summary>
        public string _BasePosition
        {
            get { return _basePosition; }
            set
            {
                _basePosition = value;
                _baseImgSrc = Utils.GetImage(_basePosition, _sourceImg);
                ChangeState();
            }
        }

        public string _OverPosition
        {
            get { return _overPosition; }
            set
            {
                _overPosition = value;
                _overImgSrc = Utils.GetImage(_overPosition, _sourceImg);
                ChangeState();
            }
        }

        public string _ClickPosition
        {
            get { return _clickPosition; }
            set
            {
                _clickPosition = value;
                _clickImgSrc = Utils.GetImage(_clickPosition, _sourceImg);
                ChangeState();
            }
        }

        public string _CheckedBasePosition
        {
            get { return _checkedBasePosition; }
            set
            {
                _checkedBasePosition = value;
                _checkedBaseImgSrc = Utils.GetImage(_checkedBasePosition, _sourceImg);
                ChangeState();
            }
        }

        public string _CheckedOverPosition
        {
            get { return _checkedOverPosition; }
            set
            {
                _checkedOverPosition = value;
                _checkedOverImgSrc = Utils.GetImage(_checkedOverPosition, _sourceImg);
                ChangeState();
            }
        }

        public string _CheckedClickPosition
        {
            get { return _checkedClickPosition; }
            set
            {
                _checkedClickPosition = value;
                _checkedClickImgSrc = Utils.GetImage(_checkedClickPosition, _sourceImg);
                ChangeState();
            }
        }

        /// <summary>
        /// Backed by a plain field and never touches the inherited UserControl state; its only
        /// effect is to block presses in image_MouseDown.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; }
        }

        /// <summary>
        /// Setting IsChecked repaints but does not raise Click; only a completed pointer click
        /// does.
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                _isChecked = value;
                ChangeState();
            }
        }

        /// <summary>
        /// Raised after the toggle and with the mouse-up arguments, so handlers already see the new
        /// IsChecked value.
        /// </summary>
        public event MouseButtonEventHandler Click;

        public PNGCheckBox()
        {
            InitializeComponent();
        }

        private void image_MouseEnter(object sender, MouseEventArgs e)
        {
            OnMouseEnter(EventArgs.Empty);
        }

        private void image_MouseLeave(object sender, MouseEventArgs e)
        {
            // Dropping the press on leave means OnMouseUp ignores a release outside the image.
            if (_isMouseDown)
            {
                _isMouseDown = false;
            }
            OnMouseLeave(EventArgs.Empty);
        }

        private void image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (!_isEnabled)
            {
                return;
            }
            // Only the left button starts a press; right or middle presses leave the state
            // unchanged.
            if (e.ChangedButton == MouseButton.Left)
            {
                OnMouseDown(e);
            }
        }

        private void image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            OnMouseUp(e);
        }
 
        /// <summary>
        /// A press wins over hover, so with both flags true the click images are shown. Width and
        /// height always come from the checked image of the chosen state, so both variants should
        /// share a size. If either image of the pair is null, the element keeps its previous
        /// picture; for example, before _CheckedBasePosition is set, nothing changes in the resting
        /// state.
        /// </summary>
        private void ChangeState()
        { 
            //base state
            if (!_isMouseOver && (!_isMouseDown))
            {
                if (_baseImgSrc != null && _checkedBaseImgSrc != null)
                {
                    image.Source = _isChecked == true ? _checkedBaseImgSrc : _baseImgSrc;
                    image.Width = _checkedBaseImgSrc.Width;
                    image.Height = _checkedBaseImgSrc.Height;
                }
            }
            else if (_isMouseDown)
            {
                if (_clickImgSrc != null && _checkedClickImgSrc != null)
                {
                    image.Source = _isChecked == true ? _checkedClickImgSrc : _clickImgSrc;
                    image.Width = _checkedClickImgSrc.Width;
                    image.Height = _checkedClickImgSrc.Height;
                }
            }
            else //hover state
            {
                if (_overImgSrc != null && _checkedOverImgSrc != null)
                {
                    image.Source = _isChecked == true ? _checkedOverImgSrc : _overImgSrc;
                    image.Width = _checkedOverImgSrc.Width;
                    image.Height = _checkedOverImgSrc.Height;
                }
            }
        }

        protected virtual void OnMouseEnter(EventArgs e)
        {
            _isMouseOver = true;
            ChangeState();
        }

        protected virtual void OnMouseLeave(EventArgs e)
        {
            _isMouseOver = false;
            ChangeState();
        }

        protected virtual void OnMouseDown(MouseButtonEventArgs e)
        {
            _isMouseDown = true;
            ChangeState();
        }

        protected virtual void OnMouseUp(MouseButtonEventArgs e)
        {
            // A release with no matching press on this image, such as one pressed elsewhere and
            // dragged in, does nothing.
            if (!_isMouseDown)
            {
                return;
            }
            if (_isMouseOver)
            {
                _isMouseDown = false;
                // The field is set directly rather than through IsChecked, so ChangeState runs
                // once, after _isMouseDown is cleared, and shows the hover image for the new
                // checked value.
                _isChecked = !_isChecked;
                ChangeState();
                if (Click != null)
                {
                    Click(this, e);
                }
            }
        }
    }
}
