/*
 * Base for wizard pages, holding the shared context and navigator given to the constructor. Its
 * defaults let the wizard move both ways, show the page on arrival, add no top text, and use the
 * first stepper image on a light blue background; derived pages override what they need.
 */
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Properties;
using System.Drawing;
using System.Windows.Forms;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Pages
{
    internal class PageBase : UserControl
    {
        protected Context _context = null!;
        protected Entities.INavigator _navigator = null!;

        /// <summary>
        /// Leaves _context and _navigator null, so members of derived pages that use them need the
        /// two-argument constructor.
        /// </summary>
        public PageBase()
        {

        }

        public PageBase(Context context, INavigator navigator)
        {
            _context = context;
            _navigator = navigator;
        }

        public virtual bool CanGoNext()
        {
            return true;
        }

        public virtual bool CanGoBack()
        {
            return true;
        }

        public virtual void ShowPage(bool forward)
        {
            Show();
        }

        public virtual void OnHidePage(bool forward)
        {
        }

        public virtual string TopText()
        {
            return string.Empty;
        }

        public virtual Image GetBackGroundImage()
        {
            return Resources.Stepper_1;
        }

        public virtual Color GetBackGroundColor()
        {
            return Color.FromArgb(204, 218, 255);
        }
    }
}
