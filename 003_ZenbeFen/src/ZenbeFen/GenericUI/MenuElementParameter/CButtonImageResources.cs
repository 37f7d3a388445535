using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace ZenbeFen.GenericUI.MenuElementParameter
{
    /// <summary>
    /// resource class offering the subclasses images which are used 
    /// to enhance the control handling and generic gui appearance
    /// </summary>
    public class CButtonImageResources
    {
        // 20 x 20 pixel image list strip
        // this file is included to the project as an embedded resouce
        private const string _cstrPathToButtonImageListResources = "ZenbeFen.GenericUI.MenuElementParameter.Resources.Buttons.bmp";

        /// <summary>
        /// The strip's width must be a whole multiple of this value, because AddStrip cuts it into
        /// 20 pixel wide icons; a 100 pixel strip yields five icons.
        /// </summary>
        private const int _ciImageWidth = 20;
        /// <summary>
        /// The strip's height must equal this value for AddStrip to accept it.
        /// </summary>
        private const int _ciImageHeigth = 20;

        /// <summary>
        /// One shared instance for all screens, so any change to it shows everywhere.
        /// </summary>
        public static readonly ImageList _sButtonImages;

        /// <summary>
        /// Runs once, before the first access to the type. If the resource cannot be loaded or cut,
        /// the exception escapes here and leaves the class unusable for the rest of the process.
        /// The transparent colour is read from the top-left pixel of the whole strip before it is
        /// cut, so that colour becomes transparent in every icon, not only the first.
        /// </summary>
        static CButtonImageResources()
        {
            // load the button images
            _sButtonImages = LoadBitmapStrip(_cstrPathToButtonImageListResources, new Size(_ciImageWidth, _ciImageHeigth), true, new Point(0, 0));
        }

        internal static ImageList ButtonImages { get { return _sButtonImages; } }


        /// <summary>
        /// Loads an image list from an image strip, providing the image size and transparency color
        /// </summary>
        /// <param name="imageName">name of the embedded image resource</param>
        /// <param name="imageSize">size of a single image in the strip</param>
        /// <param name="makeTransparent">true to make the color at the given pixel transparent</param>
        /// <param name="transparentPixel">pixel whose color becomes transparent</param>
        /// <returns>the created image list</returns>
        protected static ImageList LoadBitmapStrip(string imageName, Size imageSize, bool makeTransparent, Point transparentPixel)
        {
            // create a new image list
            ImageList newImageList = new ImageList();

            // set the image size
            newImageList.ImageSize = imageSize;

            // get the current executing assembly
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            
            // get the image from the assembly, using the image name as resource name
            Stream imageStream = thisAssembly.GetManifestResourceStream(imageName);

            // create a new bitmap using the image stream
            Bitmap bmp = new Bitmap(imageStream);

            // make it transparent
            if (makeTransparent)
            {
                // get the transparent pixel color
                Color colorTransparent = bmp.GetPixel(transparentPixel.X, transparentPixel.Y);

                // mark this color as transparent
                bmp.MakeTransparent(colorTransparent);
            }

            // add the image strip to the image list
            newImageList.Images.AddStrip(bmp);

            // return the created image list
            return newImageList;
        }
    }
}
