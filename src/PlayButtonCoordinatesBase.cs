/*
 * Supplies position strings for play button images in three styles (Simple, Black and White), each
 * with resting, hover and pressed pictures plus an error variant of each. The abstract base fixes
 * these eighteen read-only strings so callers can work with any layout through one type.
 * PlayButtonCoordinates5x5 fills them with constant strings of four comma-separated numbers.
 */
using System.Windows;


namespace Hitori
{
    public abstract class PlayButtonCoordinatesBase
    {
        //Simple
        public abstract string SimpleBase { get; }
        public abstract string SimpleOver { get; }
        public abstract string SimpleClick { get; }
        public abstract string SimpleBaseErr { get; }
        public abstract string SimpleOverErr { get; }
        public abstract string SimpleClickErr { get; }

        //Black
        public abstract string BlackBase { get; }
        public abstract string BlackOver { get; }
        public abstract string BlackClick { get; }
        public abstract string BlackBaseErr { get; }
        public abstract string BlackOverErr { get; }
        public abstract string BlackClickErr { get; }

        //White
        public abstract string WhiteBase { get; }
        public abstract string WhiteOver { get; }
        public abstract string WhiteClick { get; }
        public abstract string WhiteBaseErr { get; }
        public abstract string WhiteOverErr { get; }
        public abstract string WhiteClickErr { get; }
    }

    /// <summary>
    /// The values form a grid. The first number steps by 76 across the six states (2, 78, 154, 230,
    /// 306, 382) and the second by 76 down the three styles (2, 78, 154), while the last two stay
    /// 72. The stride is 72 plus a gap of 4; for example, the first error column starts at 2 + 3 ×
    /// 76 = 230.
    /// </summary>
    public class PlayButtonCoordinates5x5 : PlayButtonCoordinatesBase
    {
        //Simple
        private string _simpleBase = "2, 2, 72, 72";
        private string _simpleOver = "78, 2, 72, 72";
        private string _simpleClick = "154, 2, 72, 72";
        private string _simpleBaseErr = "230, 2, 72, 72";
        private string _simpleOverErr = "306, 2, 72, 72";
        private string _simpleClickErr = "382, 2, 72, 72";
        public override string SimpleBase
        {
         get { return _simpleBase; }
        }
        public override string SimpleOver
        {
         get { return _simpleOver; }
        }
        public override string SimpleClick
        {
         get { return _simpleClick; }
        }
        public override string SimpleBaseErr
        {
         get { return _simpleBaseErr; }
        }
        public override string SimpleOverErr
        {
         get { return _simpleOverErr; }
        }
        public override string SimpleClickErr
        {
         get { return _simpleClickErr; }
        }

        //Black
        private string _blackBase = "2, 78, 72, 72";
        private string _blackOver = "78, 78, 72, 72";
        private string _blackClick = "154, 78, 72, 72";
        private string _blackBaseErr = "230, 78, 72, 72";
        private string _blackOverErr = "306, 78, 72, 72";
        private string _blackClickErr = "382, 78, 72, 72";
        public override string BlackBase
        {
         get { return _blackBase; }
        }
        public override string BlackOver
        {
         get { return _blackOver; }
        }
        public override string BlackClick
        {
         get { return _blackClick; }
        }
        public override string BlackBaseErr
        {
         get { return _blackBaseErr; }
        }
        public override string BlackOverErr
        {
         get { return _blackOverErr; }
        }
        public override string BlackClickErr
        {
         get { return _blackClickErr; }
        }

        //White
        private string _whiteBase = "2, 154, 72, 72";
        private string _whiteOver = "78, 154, 72, 72";
        private string _whiteClick = "154, 154, 72, 72";
        private string _whiteBaseErr = "230, 154, 72, 72";
        private string _whiteOverErr = "306, 154, 72, 72";
        private string _whiteClickErr = "382, 154, 72, 72";
        public override string WhiteBase
        {
         get { return _whiteBase; }
        }
        public override string WhiteOver
        {
         get { return _whiteOver; }
        }
        public override string WhiteClick
        {
         get { return _whiteClick; }
        }
        public override string WhiteBaseErr
        {
        get { return _whiteBaseErr; }
        }
        public override string WhiteOverErr
        {
         get { return _whiteOverErr; }
        }
        public override string WhiteClickErr
        {
         get { return _whiteClickErr; }
        }
    }
}
