/*
 * Builds a WPF grid of image buttons for a number puzzle, with optional row and column indicator
 * images, and passes clicks to a PlayFieldPresenter. The constructor registers this control with
 * the presenter, lays out the buttons on the canvas and, when hints are on, places the indicators
 * by reading back the button positions. SetButtonsSourceImages assigns each cell's digit image,
 * and RefreshButtonsState restyles only cells whose stored element differs from the new field,
 * then recomputes each line's indicator. Each button's Tag holds the element last applied to it,
 * and both the click handler and the refresh comparison read it. HandleFinishGame disables the
 * whole grid.
 */
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Hitori.Controls;
using System.Media;
using System.Windows.Resources;

namespace Hitori
{
    public partial class PlayFieldControl : UserControl, IPlayFieldControl
    {
        /// <summary>
        /// Receives the click commands; the constructor also gives it this control and the grid
        /// size.
        /// </summary>
        PlayFieldPresenter mPresenter;
        int mRowsCount;
        int mColsCount;
        /// <summary>
        /// Indexed [row, column]; each button's Tag holds the DigitElem last applied to that cell.
        /// </summary>
        PNGButton[,] mButtons;
        /// <summary>
        /// One indicator per row, with mColStates holding one per column; the entries stay null
        /// unless hints were on at construction, so they are only touched when mShowHints is true.
        /// </summary>
        Image[] mRowStates;
        Image[] mColStates;
        bool mShowHints;
        Size mButtonSize;
        Size mStatePictureSize;
        /// <summary>
        /// Gap in pixels between the button grid and the indicators, added to the control size only
        /// when hints are on.
        /// </summary>
        int mInterval;
        /// <summary>
        /// Visibility the indicators were last set to; it starts false, so the first refresh with
        /// hints on makes them visible.
        /// </summary>
        bool mIndicatorsShown;

        /// <summary>
        /// Creates only the XAML content; no buttons, indicators or presenter exist until the other
        /// constructor is used.
        /// </summary>
        public PlayFieldControl()
        {
            InitializeComponent();
        }

        public PlayFieldControl(PlayFieldPresenter presenter, int rowsCount, int colsCount, Size buttonSize, Size statePictureSize, int interval, bool showHints)
        {
            InitializeComponent();

            mPresenter = presenter;
            // Registers this control and the grid size with the presenter before any buttons
            // exist.
            mPresenter.PlayField = this;
            mPresenter.RowsCount = rowsCount;
            mPresenter.ColsCount = colsCount;

            mRowsCount = rowsCount;
            mColsCount = colsCount;

            mButtons = new PNGButton[rowsCount, colsCount];

            mButtonSize = buttonSize;
            mStatePictureSize = statePictureSize;

            mRowStates = new Image[rowsCount];
            mColStates = new Image[colsCount];

            mInterval = interval;
            mShowHints = showHints;

            // InitButtons must run first, because InitStatePictures reads back the buttons' canvas
            // positions to place the indicators.
            InitButtons();

            if (mShowHints)
            {
                InitStatePictures();
            }
        }

        /// <summary>
        /// Forwards a click as the cell's row, its column and the mouse button that changed. The
        /// position is read from the DigitElem in the button's Tag, not from the button's place in
        /// mButtons.
        /// </summary>
        void PlayButtonClick(object sender, MouseButtonEventArgs e)
        {
            PNGButton clickedBtn = sender as PNGButton;

            DigitElem digit = clickedBtn.Tag as DigitElem;

            mPresenter.HandlePlayCommand(digit.PosI, digit.PosJ, e.ChangedButton);            
        }

        /// <summary>
        /// Places the buttons row by row, each at (column × width, row × height), then sizes the
        /// control to the grid plus, with hints, one interval and one indicator in each direction.
        /// For a 5×5 grid of 40×40 buttons, an interval of 10 and 20×20 indicators, the grid is
        /// 200×200 and the control is 230×230.
        /// </summary>
        void InitButtons()
        {
            Point leftTop = new Point(0, 0);
            
            double farRight = 0;

            for(int i = 0; i < mRowsCount; i++)
            {                
                for(int j = 0; j < mColsCount; j++)
                {
                    mButtons [i, j] = new PNGButton();

                    mButtons [i, j].SetValue(Canvas.LeftProperty, leftTop.X);
                    mButtons [i, j].SetValue(Canvas.TopProperty, leftTop.Y);
                    
                    mButtons[i, j].AllowRightClick = true;

                    mButtons[i, j].Width = mButtonSize.Width;
                    mButtons[i, j].Height = mButtonSize.Height;

                    mButtons[i, j].IsResizable = true;
                    mButtons[i, j].Click += new MouseButtonEventHandler(PlayButtonClick);
                    // MouseDown is handled apart from Click so that the click sound plays on the
                    // press.
                    mButtons[i, j].MouseDown += new MouseButtonEventHandler(PlayFieldControl_MouseDown);

                    this.layoutRoot.Children.Add(mButtons [i, j]);

                    leftTop.X += mButtonSize.Width;
                }
                leftTop.Y += mButtonSize.Height;
                // Every row ends at the same X, so the X after the last row gives the grid width;
                // with no rows it stays 0.
                farRight = leftTop.X;
                leftTop.X = 0;
            }

            double newWidth = farRight;
            double newHeight = leftTop.Y;

            if (mShowHints)
            {
                newWidth += mInterval + mStatePictureSize.Width;
                newHeight += mInterval + mStatePictureSize.Height;
            }

            this.Width = newWidth;
            this.Height = newHeight;                                  
        }

        /// <summary>
        /// Plays the button sound only when a config section exists and enables sounds. A missing
        /// resource or a playback failure is swallowed, so a click is never stopped by audio.
        /// </summary>
        void  PlayFieldControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GameConfig configSection = GameConfigHelper.GetConfigSection();
            if (configSection != null)
                if (configSection.EnableSounds)
                {
                    try
                    {
                        StreamResourceInfo streamResourceInfo = Application.GetResourceStream(new
                        Uri("/Sounds/buttonUp.wav", UriKind.RelativeOrAbsolute));
                        // Play reads the whole stream before it returns, so both are released here.
                        using (streamResourceInfo.Stream)
                        using (SoundPlayer sp = new SoundPlayer(streamResourceInfo.Stream))
                        {
                            sp.Play();
                        }
                    }
                    catch { }
                }
        }

        /// <summary>
        /// Row indicators sit one interval to the right of each row's last button and are centred
        /// on that row. Column indicators sit one interval below the last row and are centred on
        /// each column. The method needs at least one row and one column, because it indexes the
        /// last of each.
        /// </summary>
        void InitStatePictures()
        {
            //для строк
            for(int i = 0; i < mRowsCount; i++)
            {
                double r_X_last = (double)mButtons[i, mColsCount - 1].GetValue(Canvas.LeftProperty);
                double r_Y_last = (double)mButtons[i, mColsCount - 1].GetValue(Canvas.TopProperty);

                double posX = r_X_last + mButtonSize.Width + mInterval;
                // Vertical centre: for a row at Y 40 with 40-pixel buttons and a 20-pixel
                // indicator, Y = (80 + 39) / 2 − 10 = 49.5.
                double posY = ( 2 * r_Y_last + mButtonSize.Height - 1 ) / 2.0 - mStatePictureSize.Height / 2.0;

                mRowStates [i] = new Image();
                mRowStates [i].SetValue(Canvas.LeftProperty, posX);
                mRowStates [i].SetValue(Canvas.TopProperty, posY);

                mRowStates[i].Width = mStatePictureSize.Width;
                mRowStates[i].Height = mStatePictureSize.Height;

                this.layoutRoot.Children.Add(mRowStates [i]);
            }

            //для столбцов
            for(int i = 0; i < mColsCount; i++)
            {
                double r_X_last = (double)mButtons[mRowsCount - 1, i].GetValue(Canvas.LeftProperty);
                double r_Y_last = (double)mButtons[mRowsCount - 1, i].GetValue(Canvas.TopProperty);

                // Horizontal centre: for a column at X 80 with 40-pixel buttons and a 20-pixel
                // indicator, X = (160 + 39) / 2 − 10 = 89.5.
                double posX = (2 * r_X_last + mButtonSize.Width - 1)/2.0 - mStatePictureSize.Width/2.0;
                double posY = r_Y_last + mButtonSize.Height + mInterval;

                mColStates [i] = new Image();
                mColStates [i].SetValue(Canvas.LeftProperty, posX);
                mColStates [i].SetValue(Canvas.TopProperty, posY);

                mColStates[i].Width = mStatePictureSize.Width;
                mColStates[i].Height = mStatePictureSize.Height;

                this.layoutRoot.Children.Add(mColStates [i]);
            }
        }

        /// <summary>
        /// foreach walks every element of the two-dimensional array, so every button is switched at
        /// once.
        /// </summary>
        void SetButtonsEnabled(bool value)
        {
            foreach(PNGButton btn in mButtons)
            {
                btn.IsEnabled = value;
            }
        }              

        /// <summary>
        /// Maps each cell's digit, 1 to 17, to its image path; a digit outside that range leaves
        /// the button's current image in place. Every Tag is then replaced by a fresh DigitElem, so
        /// the next RefreshButtonsState compares the field against these new elements rather than
        /// those from earlier refreshes.
        /// </summary>
        public void SetButtonsSourceImages(DigitElem[,] array)
        {
            Dictionary<int, string> pathIndexer = new Dictionary<int, string>();

            pathIndexer[1] =  "/Images/PlayButtons/btn1.png";
            pathIndexer[2] =  "/Images/PlayButtons/btn2.png";
            pathIndexer[3] =  "/Images/PlayButtons/btn3.png";
            pathIndexer[4] =  "/Images/PlayButtons/btn4.png";
            pathIndexer[5] =  "/Images/PlayButtons/btn5.png";
            pathIndexer[6] =  "/Images/PlayButtons/btn6.png";
            pathIndexer[7] =  "/Images/PlayButtons/btn7.png";
            pathIndexer[8] =  "/Images/PlayButtons/btn8.png";
            pathIndexer[9] =  "/Images/PlayButtons/btn9.png";
            pathIndexer[10] = "/Images/PlayButtons/btnA.png";
            pathIndexer[11] = "/Images/PlayButtons/btnB.png";
            pathIndexer[12] = "/Images/PlayButtons/btnC.png";
            pathIndexer[13] = "/Images/PlayButtons/btnD.png";
            pathIndexer[14] = "/Images/PlayButtons/btnE.png";
            pathIndexer[15] = "/Images/PlayButtons/btnF.png";
            pathIndexer[16] = "/Images/PlayButtons/btnG.png";
            pathIndexer[17] = "/Images/PlayButtons/btnH.png";                 
            
            for(int i = 0; i < mRowsCount; i++)
            {
                for(int j = 0; j < mColsCount; j++)
                {
                    // Each case looks up pathIndexer with the key it matched, so an unmatched
                    // digit never reaches the dictionary.
                    switch(array[i, j].Digit)
                    {
                        case 1:
                            mButtons[i, j]._SourceImg = pathIndexer[1];
                            break;
                        case 2:
                            mButtons[i, j]._SourceImg = pathIndexer[2];
                            break;
                        case 3:
                            mButtons[i, j]._SourceImg = pathIndexer[3];
                            break;
                        case 4:
                            mButtons[i, j]._SourceImg = pathIndexer[4];
                            break;
                        case 5:
                            mButtons[i, j]._SourceImg = pathIndexer[5];
                            break;
                        case 6:
                            mButtons[i, j]._SourceImg = pathIndexer[6];
                            break;
                        case 7:
                            mButtons[i, j]._SourceImg = pathIndexer[7];
                            break;
                        case 8:
                            mButtons[i, j]._SourceImg = pathIndexer[8];
                            break;
                        case 9:
                            mButtons[i, j]._SourceImg = pathIndexer[9];
                            break;
                        case 10:
                            mButtons[i, j]._SourceImg = pathIndexer[10];
                            break;
                        case 11:
                            mButtons[i, j]._SourceImg = pathIndexer[11];
                            break;
                        case 12:
                            mButtons[i, j]._SourceImg = pathIndexer[12];
                            break;
                        case 13:
                            mButtons[i, j]._SourceImg = pathIndexer[13];
                            break;
                        case 14:
                            mButtons[i, j]._SourceImg = pathIndexer[14];
                            break;
                        case 15:
                            mButtons[i, j]._SourceImg = pathIndexer[15];
                            break;
                        case 16:
                            mButtons[i, j]._SourceImg = pathIndexer[16];
                            break;
                        case 17:
                            mButtons[i, j]._SourceImg = pathIndexer[17];
                            break;
                    }

                    mButtons[i, j].Tag = new DigitElem();
                    // Re-enables every button, which HandleFinishGame disables.
                    SetButtonsEnabled(true);
                }
            }
        }        

        /// <summary>
        /// Restyles each cell whose stored Tag does not Equal the new element. Then, with hints on,
        /// it recomputes every row and column indicator from the stored Tags. A null field leaves
        /// everything unchanged.
        /// </summary>
        public void RefreshButtonsState(DigitElem[,] fieldArray)
        {
            if (fieldArray == null)
                return;
            
            // Sprite positions come from the 5×5 coordinate set whatever the grid size.
            PlayButtonCoordinatesBase playButtonsCoordinates = new PlayButtonCoordinates5x5();
            
            for(int i = 0; i < mRowsCount; i++)
            {
                for(int j = 0; j < mColsCount; j++)
                {
                    // Cells that are unchanged are skipped, so their sprite positions and Tag stay
                    // as they are.
                    if (!((mButtons[i, j].Tag as DigitElem).Equals(fieldArray[i, j])))
                    {
                        //это был simple
                        if (fieldArray[i, j].DigitState == DigitState.Simple)
                        {
                            // With hints off, the error sprites are never chosen in any state, so
                            // rule breaks only show when hints are on.
                            if (fieldArray[i, j].ConformRules || !mShowHints)
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.SimpleBase;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.SimpleOver;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.SimpleClick;
                            }
                            else
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.SimpleBaseErr;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.SimpleOverErr;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.SimpleClickErr;
                            }
                        }

                        //это был black
                        if (fieldArray[i, j].DigitState == DigitState.Black)
                        {                            
                            if (fieldArray[i, j].ConformRules || !mShowHints)
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.BlackBase;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.BlackOver;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.BlackClick;
                            }
                            else
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.BlackBaseErr;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.BlackOverErr;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.BlackClickErr;
                            }
                            
                        }

                        //это был white
                        if (fieldArray[i, j].DigitState == DigitState.White)
                        {                            
                            if (fieldArray[i, j].ConformRules || !mShowHints)
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.WhiteBase;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.WhiteOver;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.WhiteClick;
                            }
                            else
                            {
                                mButtons[i, j]._BasePosition = playButtonsCoordinates.WhiteBaseErr;
                                mButtons[i, j]._OverPosition = playButtonsCoordinates.WhiteOverErr;
                                mButtons[i, j]._ClickPosition = playButtonsCoordinates.WhiteClickErr;
                            }
                            
                        }

                        // The Clone result becomes the baseline for the next comparison, and the
                        // indicator checks below read it.
                        mButtons[i, j].Tag = fieldArray[i, j].Clone();
                    }
                }
            }

            //перерисовка индикаторов
            if (mIndicatorsShown != mShowHints)
            {
                //поменялось отображение индикаторов
                //подправить видимость
                for(int i = 0; i < mRowsCount; i++)
                {
                    // This is reached only when the shown state differs from mShowHints. With
                    // hints off both values are false, so the null indicator arrays are never
                    // touched.
                    mRowStates[i].Visibility = mShowHints ? Visibility.Visible : Visibility.Collapsed;
                }
                for(int i = 0; i < mColsCount; i++)
                {
                    mColStates[i].Visibility = mShowHints ? Visibility.Visible : Visibility.Collapsed;
                }

                // Records the applied visibility, so the loops above run again only after
                // mShowHints changes.
                mIndicatorsShown = mShowHints;
            }

            if(mShowHints)
            {
                //проверка строк
                for(int i = 0; i < mRowsCount; i++)
                {
                    // A row is in error if it has a black cell that breaks the rules, or two
                    // non-black cells with the same digit; black cells that conform are ignored.
                    // For digits 3, 1, 3 with the first 3 black and conforming, the second 3 meets
                    // only the 1, so the row is OK. If that first 3 were white, the row would be
                    // in error.
                    bool hasError = false;
                    DigitElem rowElem;

                            
                    for(int j = 0; j < mColsCount; j++)
                    {
                        rowElem = mButtons[i, j].Tag as DigitElem;

                        if (rowElem.DigitState == DigitState.Black)
                        {                                
                            // A conforming black cell drops out of the duplicate check as both the
                            // checked cell and the target.
                            if (rowElem.ConformRules)
                                continue;

                            hasError = true;
                            break;
                        }
                        // Every unshaded cell is compared with every other cell in the line. This
                        // inner break only leaves the k loop, so the outer loop checks hasError again.
                        for(int k = 0; k < mColsCount; k++)
                        {                                           
                            DigitElem targetElem = mButtons[i, k].Tag as DigitElem;

                            if (targetElem.DigitState == DigitState.Black)
                            {
                                if (targetElem.ConformRules)
                                    continue;

                                hasError = true;
                                break;
                            }

                            // j != k keeps a cell from matching itself.
                            if(j != k)
                                if(rowElem.Digit == targetElem.Digit)
                                {
                                    hasError = true;
                                    break;
                                }                                                     
                        }

                        if (hasError)
                            break;
                    }

                    Uri uri = hasError ? new Uri("/Images/Indicators/imgLineError_5x5.png", UriKind.Relative ) :
                        new Uri("/Images/Indicators/imgLineOK_5x5.png", UriKind.Relative);
                    
                    // A new BitmapImage is assigned on every refresh, even when the row's result
                    // has not changed.
                    mRowStates[i].Source = new BitmapImage(uri);
               }

                //проверка столбцов
                for(int j = 0; j < mColsCount; j++)
                {
                    // Applies the same rule as the row check, run down column j, with i and k as
                    // row indices.
                    bool hasError = false;

                    DigitElem colElem;

                    for(int i = 0; i < mRowsCount; i++)
                    {
                        colElem = mButtons[i, j].Tag as DigitElem;

                        if (colElem.DigitState == DigitState.Black)
                        {                                
                            if (colElem.ConformRules)
                                continue;

                            hasError = true;
                            break;
                        }


                        for(int k = 0; k < mRowsCount; k++)
                        {
                            DigitElem targetElem = mButtons[k, j].Tag as DigitElem;

                            if (targetElem.DigitState == DigitState.Black)
                            {
                                if (targetElem.ConformRules)
                                    continue;

                                hasError = true;
                                break;
                            }

                            if (i != k)
                                if (colElem.Digit == targetElem.Digit)
                                {
                                    hasError = true;
                                    break;
                                }                                        
                        }

                        if (hasError)
                            break;
                    }


                    Uri uri = hasError ? new Uri("/Images/Indicators/imgLineError_5x5.png", UriKind.Relative ) :
                        new Uri("/Images/Indicators/imgLineOK_5x5.png", UriKind.Relative);
                    
                    mColStates[j].Source = new BitmapImage(uri);
               }
            }        
        }

        /// <summary>
        /// Only this method and SetButtonsSourceImages change IsEnabled, so the grid stays disabled
        /// until a new board's images are set.
        /// </summary>
        public void HandleFinishGame()
        {
            //playfield is unusable
            SetButtonsEnabled(false);            
        }        
    }
}
