/*
 * Defines a player record holding a name, a country, an entry date and a game time, plus a list
 * type that fills itself with a fixed roster when constructed. Players derives from List<Player>,
 * so callers get the usual add, remove and sort members and can read the seeded entries straight
 * away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using Hitori.HitoriWebServiceProxy;
using System.Collections.Generic;
using System.Media;
using System.Security.Cryptography;

namespace Hitori
{
    /// <summary>
    /// Each new Players instance creates its own nine Player objects. Nothing is loaded from
    /// elsewhere, and the same roster is rebuilt on every construction.
    /// </summary>
    public class Players : List<Player>
    {
        public Players()
        {
            #region roster
            // Entries are added in this order with no sorting, so this one sits at index 0.
            Player p = new Player();
            p.PlayerName = "Demo";
            p.PlayerCountry = "Ukraine";
            p.Date = new DateTime(2010, 1, 1);
            // The game time lives in the time-of-day part; this value reads 0 h, 0 min, 8 s, 7 ms.
            // The date part is the same fixed base for every entry, so ordering by GameTime
            // matches ordering by duration.
            p.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
            this.Add(p);

            Player p1 = new Player();
            p1.PlayerName = "Guest";
            p1.PlayerCountry = "Ukraine";
        p1.Date = new DateTime(2010, 1, 1);
        p1.GameTime = new DateTime(1900, 1, 1, 0, 0, 3, 8);
        this.Add(p1);

        Player p2 = new Player();
        p2.PlayerName = "Demo";
        p2.PlayerCountry = "Ukraine";
        p2.Date = new DateTime(2010, 1, 1);
        p2.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p2);

        Player p3 = new Player();
        p3.PlayerName = "Demo";
        p3.PlayerCountry = "Ukraine";
        p3.Date = new DateTime(2010, 1, 1);
        p3.GameTime = new DateTime(1900, 1, 1, 0, 0, 2, 4);
        this.Add(p3);

        Player p4 = new Player();
        p4.PlayerName = "Demo";
        p4.PlayerCountry = "Ukraine";
        p4.Date = new DateTime(2010, 1, 1);
        p4.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p4);

        Player p5 = new Player();
        p5.PlayerName = "Demo";
        p5.PlayerCountry = "Ukraine";
        p5.Date = new DateTime(2010, 1, 1);
        p5.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p5);


        Player p6 = new Player();
        p6.PlayerName = "Demo";
        p6.PlayerCountry = "Ukraine";
        p6.Date = new DateTime(2010, 1, 1);
        p6.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p6);

        Player p7 = new Player();
        p7.PlayerName = "Demo";
        p7.PlayerCountry = "Ukraine";
        p7.Date = new DateTime(2010, 1, 1);
        p7.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p7);

        Player p8 = new Player();
        p8.PlayerName = "Demo";
        p8.PlayerCountry = "Ukraine";
        p8.Date = new DateTime(2010, 1, 1);
        p8.GameTime = new DateTime(1900, 1, 1, 0, 0, 8, 7);
        this.Add(p8);
        #endregion roster
        }
    }
    
    
    /// <summary>
    /// A plain holder with no validation: the strings may be null, and both DateTime fields stay at
    /// DateTime.MinValue until set.
    /// </summary>
    public class Player
    {
        private string _playerName;
        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        private string _playerCountry;
        public string PlayerCountry
        {
            get { return _playerCountry; }
            set { _playerCountry = value; }
        }

        private DateTime _date;
        public DateTime Date
        {
            get { return _date; }
            set { _date = value; }
        }

        /// <summary>
        /// Read TimeOfDay to get the duration; for example, the seeded 0:00:03.008 entry is faster
        /// than 0:00:08.007.
        /// </summary>
        private DateTime _gameTime;
        public DateTime GameTime
        {
            get { return _gameTime; }
            set { _gameTime = value; }
        }	
    }
}
