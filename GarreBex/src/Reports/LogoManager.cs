/*
 * Holds up to two report logo images together with the folder and file names they came from. Only
 * the three-argument constructor reads files: it joins the folder with each name and loads an
 * in-memory copy of each file that exists. The other constructors and all setters only store the
 * values they are given.
 */
namespace GarreBex.Reports
{
    using System;
    using System.Drawing;

    public class LogoManager : IDisposable
    {
        private Image logo1 = null;
        private Image logo2 = null;

        private string path = null;
        
        private string logo1Name = null;
        private string logo2Name = null;


        public LogoManager() { }

        public LogoManager(string logoPath)
        {
            path = logoPath;
        }

        /// <summary>
        /// The folder is joined to each name by plain concatenation, so it must end with a
        /// separator, e.g. "logos\" + "top.png" gives "logos\top.png"; a file that does not exist
        /// leaves that logo null.
        /// </summary>
        public LogoManager(string logoPath, string name1, string name2)
        {
            path = logoPath;
            logo1Name = name1;
            logo2Name = name2;

            if (System.IO.File.Exists(path + name1))
            {
                // The file-backed bitmap is copied and then disposed, because a Bitmap opened from
                // a path keeps the file open for as long as it lives.
                using (Image tmpImage = new Bitmap(path + name1))
                {
                    logo1 = new Bitmap(tmpImage);
                }
            }

            if (System.IO.File.Exists(path + name2))
            {
                using (Image tmpImage = new Bitmap(path + name2))
                {
                    logo2 = new Bitmap(tmpImage);
                }
            }
        }

        public Image Logo1
        {
            get { return logo1; }
            set { logo1 = value; }
        }

        public Image Logo2
        {
            get { return logo2; }
            set { logo2 = value; }
        }

        public string Path
        {
            get { return path; }
            set { path = value; }
        }

        public string Logo1Name
        {
            get { return logo1Name; }
            set { logo1Name = value; }
        }

        public string Logo2Name
        {
            get { return logo2Name; }
            set { logo2Name = value; }
        }


        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion
    }
}
