/*
 * Image-based radio button: one Image element shows one of six pictures, chosen from the selected
 * flag and the mouse state. Each picture is cut from a shared source image by a position string.
 * The position and source setters rebuild their pictures and call ChangeState, and the mouse
 * handlers on the image update the hover and press flags and call it again. A left press, then a
 * release over an unselected button, selects it, clears the selected siblings in the same parent
 * Panel, and raises Selected and then Click.
 */
namespace Hitori.Controls
{
	using System;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Media;

    [DefaultEvent("Click")]
    public partial class PNGRadioButton : UserControl
	{
        /// <summary>
        /// Only a mouse-down checks this. While it is false a press is ignored, so no release can
        /// select the button, though IsSelected can still be set in code.
        /// </summary>
        private bool _isEnabled = true;
		private bool _isSelected;
		private bool _isMouseOver;
		private bool _isMouseDown;
		/// <summary>
		/// A sibling's UnselectAll sets this while it clears this button, so this button's
		/// IsSelected setter skips its own sweep of the siblings.
		/// </summary>
		internal bool _selectionSyncFlag;

        private ImageSource _baseImgSource;
        private ImageSource _overImgSource;
        private ImageSource _clickImgSource;
        private ImageSource _selectedBaseImgSource;
        private ImageSource _selectedOverImgSource;
        private ImageSource _selectedClickImgSource;
        
        private string _sourceImg;
        private string _basePosition;
        private string _overPosition;
        private string _clickPosition;
        private string _selectedBasePosition;
        private string _selectedOverPosition;
        private string _selectedClickPosition;
        
		public PNGRadioButton()
		{
			this.InitializeComponent();
		}

        public string _SourceImg
        {
            get { return _sourceImg; }
            // Only the three unselected pictures are rebuilt here. The selected ones are built in
            // their own setters from the source held at that time, so set this before the selected
            // positions.
            set { _sourceImg = value;
            _baseImgSource = Utils.GetImage(_basePosition, _sourceImg);
            _overImgSource = Utils.GetImage(_overPosition, _sourceImg);
            _clickImgSource = Utils.GetImage(_clickPosition, _sourceImg);

            ChangeState();
            }
        }
        public string _BasePosition
        {
            get { return _basePosition; }
            set { _basePosition = value;
            _baseImgSource = Utils.GetImage(_basePosition, _sourceImg);
            ChangeState();
            }
        }
        public string _OverPosition
        {
            get { return _overPosition; }
            set
            {
                _overPosition = value;
                _overImgSource = Utils.GetImage(_overPosition, _sourceImg);
                ChangeState();
            }
        }
        public string _ClickPosition
        {
            get { return _clickPosition; }
            set
            {
                _clickPosition = value;
                _clickImgSource = Utils.GetImage(_clickPosition, _sourceImg);
                ChangeState();
            }
        }
        public string _SelectedBasePosition
        {
            get { return _selectedBasePosition; }
            set
            {
                _selectedBasePosition = value;
                _selectedBaseImgSource = Utils.GetImage(_selectedBasePosition, _sourceImg);
                ChangeState();
            }
        }
        public string _SelectedOverPosition
        {
            get { return _selectedOverPosition; }
            set
            {
                _selectedOverPosition = value;
                _selectedOverImgSource = Utils.GetImage(_selectedOverPosition, _sourceImg);
                ChangeState();
            }
        }
        public string _SelectedClickPosition
        {
            get { return _selectedClickPosition; }
            set
            {
                _selectedClickPosition = value;
                _selectedClickImgSource = Utils.GetImage(_selectedClickPosition, _sourceImg);
                ChangeState();
            }
        }

        /// <summary>
        /// Встановлює чи є елемент доступним
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                // Changes no picture; it only blocks new presses.
                _isEnabled = value;
            }
        }

        #region Selection

        /// <summary>
        /// Встановлює чи є елемент вибраним або ні
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Any direct set, true or false, clears the other selected buttons in the parent.
                // Only a sweep started by a sibling skips that step.
                _isSelected = value;
				if (!_selectionSyncFlag)
				{
					UnselectAll();
				}
                // Redrawn before Selected is raised, so the new picture is in place when Selected
                // handlers run.
                ChangeState();
                // Selected is raised on every set to true, even when the button was already
                // selected.
                if (_isSelected)
                {
                    GenerateSelected();
                }
            }
        }

        /// <summary>
        /// Генерує подію вибору елемента
        /// </summary>
        private void GenerateSelected()
        {
            // Copied to a local so that a handler removed between the check and the call cannot
            // leave a null delegate.
            EventHandler selectedEvent = Selected;
            if (selectedEvent != null)
            {
                selectedEvent(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Знімає вибір з усіх інших елементів цього контейнера
        /// </summary>
        private void UnselectAll()
        {
            // Only siblings in the same Panel are affected. A button whose parent is not a Panel
            // clears nothing.
            Panel owner = Parent as Panel;
            if (owner != null)
            {
                foreach (UIElement c in owner.Children)
                {
					PNGRadioButton rb = c as PNGRadioButton;
					if (rb != null && rb != this && rb.IsSelected)
					{
						// The flag stops the sibling's setter from sweeping back over this panel,
						// and finally resets it even if the sibling's redraw throws.
						rb._selectionSyncFlag = true;
						try
						{
							rb.IsSelected = false;
						}
						finally
						{
							rb._selectionSyncFlag = false;
						}
					}
                }
            }
        }
        #endregion

        #region Definition of events (to)
        public event MouseButtonEventHandler Click;
        public event EventHandler Selected;
        #endregion

        #region Definition of events (from)

        private void image_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            OnMouseEnter(EventArgs.Empty);
        }

        private void image_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
			// Leaving while pressed cancels the press, so a release outside the image, or after
			// re-entering it, does not select the button.
			if (_isMouseDown)
			{
				_isMouseDown = false;
			}
            OnMouseLeave(EventArgs.Empty);
        }

        private void image_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
			if (!_isEnabled)
			{
				return;
			}
            // Only the left button starts a press; other buttons are ignored.
            switch (e.ChangedButton)
            {
                case MouseButton.Left:
                    // raise MouseDown
                    OnMouseDown(e);
                    break;
            }
        }

        private void image_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnMouseUp(e);
        }
        #endregion

        #region Core methods and Logic
        /// <summary>
        /// Picks the picture pair from the mouse state: idle gives base, pressed gives click even
        /// while hovering, and hovering alone gives over. IsSelected then picks the picture within
        /// the pair. If either picture of the pair is null, the image is left as it was. In each
        /// branch the width and height come from the selected picture.
        /// </summary>
        private void ChangeState()
		{
			if (!_isMouseOver && !_isMouseDown)
			{
				if (_baseImgSource != null && _selectedBaseImgSource != null)
				{
					image.Source = IsSelected ? _selectedBaseImgSource : _baseImgSource;
					image.Width = _selectedBaseImgSource.Width;
					image.Height = _selectedBaseImgSource.Height;
                }
			}
			else if (_isMouseDown)
			{
				if (_clickImgSource != null && _selectedClickImgSource != null)
				{
					image.Source = IsSelected ? _selectedClickImgSource : _clickImgSource;
                    image.Width = _selectedClickImgSource.Width;
                    image.Height = _selectedClickImgSource.Height;
                }
			}
			else if (_overImgSource != null && _selectedOverImgSource != null)
			{
				image.Source = IsSelected ? _selectedOverImgSource : _overImgSource;
                image.Width = _selectedOverImgSource.Width;
                image.Height = _selectedOverImgSource.Height;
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

        protected virtual void OnMouseDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            _isMouseDown = true;
            ChangeState();
        }

        protected virtual void OnMouseUp(MouseButtonEventArgs e)
        {
            //if raise MouseUp on control, then fire Click and Selected events
            if (_isMouseDown)
            {
                // Selects only if the press started here, the pointer is still over the image and
                // the button is not already selected.
                if (!_isSelected && _isMouseOver)
                {
                    // Cleared before IsSelected is set, so the redraw inside the setter takes the
                    // hover branch. With _isMouseOver true, the image shows the selected over
                    // picture.
                    _isMouseDown = false;
                    IsSelected = true;
                    MouseButtonEventHandler click = Click;
                    if (click != null)
                    {
                        click(this, e);
                    }
                }
                else
                {
                    // A release on the button already selected only ends the press.
                    _isMouseDown = false;
                    ChangeState();
                }
            }
        }
        #endregion
	}
}
