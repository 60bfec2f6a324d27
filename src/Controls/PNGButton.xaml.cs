using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Hitori.Controls
{
    /// <summary>
    /// A button drawn from three regions of one image: normal, hover and pressed.
    /// </summary>
    [DefaultEvent("Click")]
    public partial class PNGButton : UserControl
    {
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
            "Command", typeof(ICommand), typeof(PNGButton));

        bool _isMouseOver = false;
        bool _isMouseDown = false;
        MouseButton _pressedButton;
        ImageSource _baseImgSrc;
        ImageSource _overImgSrc;
        ImageSource _clickImgSrc;
        string _sourceImg;
        string _basePosition;
        string _overPosition;
        string _clickPosition;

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

        /// <summary>
        /// When true, the right button clicks as well as the left one.
        /// </summary>
        public bool AllowRightClick { get; set; }

        /// <summary>
        /// When true, the image takes the control's Width and Height instead of its own size.
        /// </summary>
        public bool IsResizable { get; set; }

        /// <summary>
        /// Executed on a left click, with this button as the target of a RoutedCommand.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Raised on a release over the button after a press on it.
        /// </summary>
        public event MouseButtonEventHandler Click;

        public PNGButton()
        {
            InitializeComponent();
        }

        private void image_MouseEnter(object sender, MouseEventArgs e)
        {
            _isMouseOver = true;
            ChangeState();
        }

        private void image_MouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving while pressed cancels the press.
            _isMouseOver = false;
            _isMouseDown = false;
            ChangeState();
        }

        private void image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left || (AllowRightClick && e.ChangedButton == MouseButton.Right))
            {
                _isMouseDown = true;
                _pressedButton = e.ChangedButton;
                ChangeState();
            }
        }

        private void image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!_isMouseDown || !_isMouseOver || e.ChangedButton != _pressedButton)
            {
                return;
            }

            _isMouseDown = false;
            ChangeState();

            if (Click != null)
            {
                Click(this, e);
            }

            ICommand command = Command;
            if (e.ChangedButton == MouseButton.Left && command != null)
            {
                RoutedCommand routedCommand = command as RoutedCommand;
                if (routedCommand != null)
                {
                    routedCommand.Execute(null, this);
                }
                else
                {
                    command.Execute(null);
                }
            }
        }

        /// <summary>
        /// A press outranks hover. A state without its image keeps the previous one.
        /// </summary>
        private void ChangeState()
        {
            ImageSource source = _isMouseDown ? _clickImgSrc : (_isMouseOver ? _overImgSrc : _baseImgSrc);
            if (source == null)
            {
                return;
            }

            image.Source = source;
            if (IsResizable)
            {
                image.Stretch = Stretch.Fill;
                image.Width = Width;
                image.Height = Height;
            }
            else
            {
                image.Width = source.Width;
                image.Height = source.Height;
            }
        }
    }
}
