using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using ZenbeFen.GenericUI.MenuElementParameter;



namespace ZenbeFen.GenericUI.MenuElementParameter
{
    /// <summary>
    /// Container class holding all the app wide fix button icon images.
    /// </summary>
    public class CButtonImageResources
    {
        /// <summary>
        /// This must match the embedded resource's manifest name exactly, or no stream is found.
        /// </summary>
        private const string _cstrPathToButtonImageListResources = "ZenbeFen.GenericUI.MenuElementParameter.Resources.Buttons.bmp";

        private const int _ciImageWidth = 20;
        private const int _ciImageHeigth = 20;

        /// <summary>
        /// 1 strip of images of all fix button icons in the app.
        /// </summary>
        static public readonly ImageList _sButtonImages;
       
        static CButtonImageResources()
        {
            // This runs once, before first use; any exception here surfaces as a
            // TypeInitializationException on every access to the class.
            _sButtonImages = LoadBitmapStrip(_cstrPathToButtonImageListResources, new System.Drawing.Size( 20 , 20 ) , true , new System.Drawing.Point( 0 , 0 ) );
        }

        /// <summary>
        /// Access function for button images.
        /// </summary>
        static internal ImageList ButtonImages
        {
            get
            {
                return _sButtonImages;
            }
        }

        /// <summary>
        /// Loads a bitmap strip from the embedded resources into an image list.
        /// </summary>
        /// <param name="imageName">Manifest resource name of the bitmap strip.</param>
        /// <param name="imageSize">how many pixels in the bitmap makes up one image size.</param>
        /// <param name="makeTransparent">make one image transparent or not.</param>
        /// <param name="transparentPixel">In Point representation, x horizontal, y vertical, bitmap pixels coordinates</param>
        /// <returns></returns>
        protected static ImageList LoadBitmapStrip( string imageName , Size imageSize , bool makeTransparent , Point transparentPixel )
        {
            ImageList imageList = new ImageList();
            // Set this before adding the strip, because the strip is cut using this size.
            imageList.ImageSize = imageSize;


            Assembly thisassembly = Assembly.GetExecutingAssembly();
            Stream stripStream = thisassembly.GetManifestResourceStream(imageName);

            Bitmap bitmap = new Bitmap(stripStream);

            if ( makeTransparent )
            {
                // transparent will be applied to entire strip, for clarification since this will be used for strips of button images.
                Color transparentColor = bitmap.GetPixel( transparentPixel.X , transparentPixel.Y );
                // This clears that colour across the whole strip, so any pixel of that colour
                // inside an icon also becomes transparent.
                bitmap.MakeTransparent( transparentColor );
            }
            // AddStrip cuts the bitmap by ImageSize, so the strip height must equal 20 and its
            // width must be a whole multiple of 20; for example, a strip 200 pixels wide yields 10
            // icons.
            imageList.Images.AddStrip( bitmap  );

            return imageList;
        }
    }
}
