namespace ZenbeFen.GenericUI.Framework
{
    #region Using declarations

    using System;
    using System.IO;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Reflection;
    using SDKTYPELIBLib;
    using System.Collections;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Diagnostics;
    using ZenbeFen.GenericUI.Framework.Configuration;
    using System.Globalization;
    using BrinoLin.Infrastructure.Logging;

    #endregion // Using declarations

    /// <summary>
    /// GenericUI Framework: class including common used types and functions.
    /// </summary>
    public partial class CCommonUsed
    {
        #region Public constants

        /// <summary>format for global label search</summary>
        public const string _cstrGlobalLabelModuleScope = "GLOBAL";

        /// <summary>modelling suite's default language</summary>
        public const string _cstrEnglishLanguageId = "en";

        /// <summary>null string</summary>
        public const string _cstrNull = "null";

        /// <summary>'__DDC__FDTUserLevel'</summary>
        public const string _cstrUserRoleVariable = "__DDC__FDTUserLevel";

        /// <summary>'__DDC__DATASETLOCKSTATE'</summary>
        public const string _cstrDatasetLockState = "__DDC__DATASETLOCKSTATE";

        /// <summary>'/'</summary>
        public const char _chSlash = '/';

        /// <summary>'\'</summary>
        public const char _chBackslash = '\\';

        /// <summary>'\n'</summary>
        public const char _chEOL = '\n';

        /// <summary>String includes html local file prefix</summary>
        internal const string _cstrLocalFilePrefix = "file:";

        public const int _ciWM_PAINT = 15;

        /// <summary>
        /// InitializationString property root menu key
        /// </summary>
        public const string _cstrInitStringKeyRootMenu = "RootMenu";

        /// <summary>
        /// InitializationString property startup menu path key
        /// </summary>
        /// <remarks>
        /// It is necessary to define application root menu dependance from
        /// observation position in EDD tree navigator.
        /// </remarks>
        public const string _cstrInitStringKeyStartupMenuPath = "StartupMenuPath";

        /// <summary>
        /// Invalid live data observer identifier
        /// </summary>
        public const int _ciInvalidObserverId = -1;

        /// <summary>
        /// InitializationString property online dataset key.
        /// </summary>
        public const string _cstrInitStringKeyOnlineDataSet = "OnlineDataSet";

        /// <summary>
        /// Defines the name of the registry key used to determine wether the treeview should be displayed on startup,
        /// </summary>
        public const string _csInitParameterInitialShowTreeview = "InitialShowTreeview";

        /// <summary>
        /// Defines the value of the registry key used to determine whether the treeview should be displayed on startup,
        /// indicating that the treeview should not be displayed.
        /// </summary>
        public const string _csInitParameterValueDisabled = "Disabled";

        /// <summary>
        /// True to indicate that the menu style attribute is supported by ECD, false otherwise
        /// </summary>
        public const bool _cbEddMenuStyleAttributeSupported = true;

        #endregion // public constants

        #region Static contructor

        private static readonly char[] _sachWrapWordsDefaultWordSeparators;
        private static readonly string _sstrWrapWordsDefaultNewLine; 

        /// <summary>	
        /// Initializes static fields of the <see cref="CCommonUsed"/> class.
        /// </summary>
        /// <remarks>
        /// Static constructor will be called automatically before accessing a
        /// static member or instance constructor
        /// </remarks>
        static CCommonUsed()
        {
            _sachWrapWordsDefaultWordSeparators = new char[]{' ', '.', ',', ':', ';', '-', '?', '!', '/', '\\', '|'};
            // This default new line symbol is also the marker that WrapWords looks for at chunk
            // ends, so text already holding "\r\n" is measured with the '\r' counted as a visible
            // character.
            _sstrWrapWordsDefaultNewLine = "\n";
        }

        #endregion // Static constructor
 
        #region Types

        /// <summary>
        /// Observed object handling mask
        /// </summary>
        [Flags]
        public enum enumObservedHandlingMask: ushort
        {
            /// <summary>Data reading</summary>
            Read = 1,
            
            /// <summary>Data writing</summary>
            Write = 2
        }

        /// <summary>
        /// CoDeSys user roles
        /// </summary>
        public enum enumObservedUserRoles: int
        {
            /// <summary>Observer role</summary>
            Observer = 0,

            /// <summary>Operator role</summary>
            Operator,

            /// <summary>Maintenance engineer role</summary>
            Maintenance,

            /// <summary>Planning engineer role</summary>
            PlanningEngineer,

            /// <summary>Administrator role</summary>
            Administrator
        }; // enumObservedUserRoles

        /// <summary>
        /// ECD menu item's flags for handled in extended mode attributes
        ///
        /// Extended mode attributes will be parsed from EDD semantic data
        /// with namespace CoDeSys5 and current tag keyword
        /// </summary>
        [Flags]
        public enum enumMenuItemsExtFlagsMask: ushort
        {
            /// <summary>None: no flags handled</summary>
            None = 0,

            /// <summary>Programs and data status: upload or download are prohibited</summary>
            ReadOnly    = 1,

            /// <summary>Programs and data status: upload or download are prohibited, screen cannot be updated with online values</summary>
            Review      = 2,

            /// <summary>Screen is hidden</summary>
            Hidden      = 4
        } // enumMenuItemsExtFlagsMask

        #endregion // Types

        #region Public methods 

        /// <summary>
        /// Convert horizontal alignment enum to content align enum 
        /// </summary>
        /// <param name="enHorizontal">value to be converted</param>
        /// <returns>converted value</returns>
        public static ContentAlignment ConvertAlignmentHorizontalToContent(HorizontalAlignment enHorizontal)
        {
            // TopLeft is only returned for values outside the three defined HorizontalAlignment
            // members. Every defined value maps to the vertically centred alignment of the same
            // side.
            ContentAlignment enConverted = ContentAlignment.TopLeft;

            switch (enHorizontal)
            {
                case HorizontalAlignment.Left:
                    enConverted = ContentAlignment.MiddleLeft;
                    break;
                case HorizontalAlignment.Right:
                    enConverted = ContentAlignment.MiddleRight;
                    break;
                case HorizontalAlignment.Center:
                    enConverted = ContentAlignment.MiddleCenter;
                    break;
            }

            return enConverted;
        } // ConvertAlignmentHorizontalToContent


        /// <summary>
        /// Load assembly and create a object instance
        /// </summary>
        /// <param name="strRelAssemblyPath">assembly path (including file name with extension)</param>
        /// <param name="strAssemblyClassName">assembly class name</param>
        /// <param name="oaModules">edd modules</param>
        /// <returns>object instance or null in case of error</returns>
        public static object LoadAssemblyAndCreateInstance(string strRelAssemblyPath, string strAssemblyClassName, object[] oaModules)
        {
            object oInstance = null;

            // A path that already exists is used as given.
            string strAssemblyPath = strRelAssemblyPath;
            // If it's no absolute path
            if (!File.Exists(strAssemblyPath))
            {
                // A rooted path that does not exist keeps only its file name, which is then looked
                // for in the UI configuration folder. "C:\x\a.dll" becomes
                // UIConfigurationPath\a.dll.
                if (Path.IsPathRooted(strAssemblyPath))
                {
                    strAssemblyPath = Path.Combine(CConfiguration.UIConfigurationPath, Path.GetFileName(strAssemblyPath));
                }
                else
                {
                    // A relative path is resolved against the UI configuration folder, not against
                    // the current directory.
                    strAssemblyPath = Path.Combine(CConfiguration.UIConfigurationPath, strAssemblyPath);
                }
            }
            // A missing file is logged at info level and gives null, so callers must treat null as
            // "module not present" and not as an exception.
            if (!File.Exists(strAssemblyPath))
            {
                // -> don't have to be an error anymore!!! 
                Log.Info(null, "LoadAssemblyAndCreateInstance: File not found: " + strAssemblyPath);
                return null;
            }

            Assembly assembly = null;
            
            try
            {
                // GetAssemblyName reads the assembly identity from the file, and Assembly.Load
                // then binds by that name rather than by the file path.
                AssemblyName name = AssemblyName.GetAssemblyName(strAssemblyPath);
                assembly = Assembly.Load(name);
            }
            catch (Exception err)
            {
                Log.Error(null, "LoadAssemblyAndCreateInstance: Load called", err);
                // Load failures are logged and turned into a null result. No exception leaves this
                // method.
                return oInstance;
            }

            if (assembly == null)
            {
                // -> don't have to be an error anymore!!! 
                Log.Info(null, "LoadAssemblyAndCreateInstance: Assembly loading failed: " + strAssemblyPath);
                return oInstance;
            }

            Log.Info(null, "LoadAssemblyAndCreateInstance: " + strAssemblyPath + " successfully loaded");

            try
            {
                // The class name is matched case-sensitively, and oaModules are passed as the
                // constructor arguments, so the target type needs a public constructor that
                // accepts them. A type that is not found gives null, not an exception.
                oInstance = assembly.CreateInstance(strAssemblyClassName, false, BindingFlags.Default, null, oaModules, null, null);

                if (oInstance == null)
                {
                    Log.Error(null, "LoadAssemblyAndCreateInstance: Activation failed: " + strAssemblyPath);
                    return oInstance;
                }

                Log.Info(null, "LoadAssemblyAndCreateInstance: Activation successful: " + strAssemblyPath);
            }
            catch(Exception err)
            {
                // Constructor exceptions are logged here. oInstance then stays null and is
                // returned as null.
                Log.Error(null, "LoadAssemblyAndCreateInstance: Activator.CreateInstance called", err);
            }

            return oInstance;
        } // LoadAssemblyAndCreateInstance


        /// <summary>
        /// Character to Unicode character sequence in the form of "\uABCD", where A, B, C and D in 
        /// an uppercase hexadecimal number representation.
        /// </summary>
        /// <param name="ch">a character</param>
        /// <returns>"\uABCD", where A, B, C and D in an uppercase hexadecimal</returns>
        public static string CharToUnicode(char ch)
        {
            StringBuilder sb = new StringBuilder("\\u", 6);

            Encoding encoding = Encoding.Unicode;

            // Encoding.Unicode is little-endian UTF-16, so one char always gives two bytes with
            // the low byte first.
            byte[] charBytes = encoding.GetBytes((new char[]{ch}));
                
            for (int i = charBytes.Length - 1; i >= 0; i--)
            {
                sb.AppendFormat("{0:X2}", charBytes[i]);
            }

            return sb.ToString();
        } // CharToUnicode


        /// <summary>
        /// Breaks a single line into a few words separated by chars.
        /// </summary>
        /// <param name="strSource">text for word breaking</param>
        /// <param name="iWidth">maximum width tfor one line</param>
        /// <returns>text with the new line char</returns>
        public static string WrapWords(string strSource, int iWidth)
        {
            return WrapWords(strSource, iWidth, _sstrWrapWordsDefaultNewLine, _sachWrapWordsDefaultWordSeparators);
        } // WrapWords


        /// <summary>
        /// Breaks a single line into a few words separated by delimiters.
        /// </summary>
        /// <param name="strSource">text for word breaking</param>
        /// <param name="iWidth">maximum width tfor one line</param>
        /// <param name="strNewLineSymbol">new line symbol</param>
        /// <param name="achWordSeparators">words separators</param>
        /// <returns>text with the new line char</returns>
        public static string WrapWords(string strSource, int iWidth, string strNewLineSymbol, char[] achWordSeparators)  
        {
            string strResult = strSource;

            // The input comes back unchanged when it is null, already fits in iWidth, or when no
            // new line symbol or no separators are given.
            if (strSource != null && strSource.Length > iWidth &&
                strNewLineSymbol != null && strNewLineSymbol != string.Empty && 
                achWordSeparators != null && achWordSeparators.Length > 0)
            {
                string strWordSeparators = string.Empty;

                foreach(char ch in achWordSeparators)
                {
                    strWordSeparators += CharToUnicode(ch);
                }

                string strNewLines = string.Empty;

                // Foreach new line chars
                foreach(char ch in strNewLineSymbol)
                    strNewLines += CharToUnicode(ch);

                // The regex pattern without regex comments
                /*
                  (
                    [XY]* - word separators and end line char
                    [^XY]+ - words
                    [XY]* - word separators and end line char

                    Where: XY - char begin line, I = space, '.', ',', ';', '-', '?', '!'
                  ) 
                 */
                string strRegexPattern = string.Format("([{0}{1}]*[^{0}{1}]+[{0}{1}]*)", strWordSeparators, strNewLines);
                // the array list of matched words
                ArrayList alWords = new ArrayList();
                // the parser for splitting words
                Regex regexParser = new Regex(strRegexPattern, RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase | RegexOptions.Singleline);
                // match words
                MatchedWordsToArray(regexParser.Matches(strSource), alWords, iWidth); // the words split into array


                // Splitting words lines
                StringBuilder src = new StringBuilder();
                StringBuilder dst = new StringBuilder();

                foreach(string str in alWords)
                {
                    // A trailing new line symbol on a chunk does not count toward the width. With
                    // width 10, "Hello " (6) plus "world\n" counts 6 + 6 - 1 = 11, so "world\n"
                    // moves to the next line.
                    if (dst.Length + str.Length - (str.EndsWith(strNewLineSymbol)? strNewLineSymbol.Length : 0) <= iWidth)
                        dst.Append(str);
                    else
                    {
                        // This check keeps a line that already ends in the new line symbol from
                        // getting a second one, which would leave an empty line.
                        if (!dst.ToString().EndsWith(strNewLineSymbol))
                            dst.Append(strNewLineSymbol); // add new line symbol
                        
                        src.Append(dst.ToString());
                        // The chunk that did not fit starts the next line. A single chunk is never
                        // longer than iWidth, because MatchedWordsToArray has already cut longer
                        // ones.
                        dst = new StringBuilder(str);
                    }

                }

                // The last line gets no new line symbol of its own.
                if (dst.Length > 0)
                    src.Append(dst.ToString());

                strResult = src.ToString();
            }
            return strResult;
        } // WrapWords


        /// <summary>
        /// Converts matched words to ArrayList
        /// </summary>
        /// <param name="mcWords">matched words</param>
        /// <param name="alWords">resulted array list</param>
        /// <param name="iWordWidth">maximum length of valid word block</param>
        private static void MatchedWordsToArray(MatchCollection mcWords, ArrayList alWords, int iWordWidth)
        {
            // Every group of every match is taken in order, so the word order of the source is
            // kept in alWords.
            for (int j = 0; j < mcWords.Count; j++) // foreach matched words
            {
                Match m = mcWords[j];
                if (m.Success && m.Groups.Count > 1) // parse words
                    for (int i =1; i < m.Groups.Count; i++)
                        if (m.Groups[i].Success) // if group (word) parse ok
                        {
                            string wordString = m.Groups[i].Value; // word
							
                            // split too long word
                            if (wordString.Length > iWordWidth)
                            {
                                // split word by length consists of iWordWidth length string
                                Regex parser = new Regex(string.Format(@"(.{{0,{0}}})|(.*)$", iWordWidth), RegexOptions.IgnorePatternWhitespace | RegexOptions.IgnoreCase | RegexOptions.Singleline);
                                // The recursion ends after one level, because every piece matched
                                // by .{0,n} is at most n chars long. Empty matches add empty
                                // strings, which add nothing when the lines are built.
                                MatchedWordsToArray(parser.Matches(wordString), alWords, iWordWidth); // recurse call (word length always smaller than iWordLenth)
                            }
                            else
                                alWords.Add(wordString);
						}
            }
        } // MatchedWordsToArray


        /// <summary>
        /// Removes links from label
        /// </summary>
        /// <param name="pLinkLabel">label to be modified</param>
        public static void RemoveLinkLabelLinks(LinkLabel pLinkLabel)
        {
            // Better to Attach in designer > R.Click to label management menu and click Edit Links ...
            // by default LinkLabel usually sticks out blue link underlined text for entire line.
            // we should avoid it by removing all links from LinkLabel
	    
            // 1. No link (value 0 of both parameters) 
            pLinkLabel.LinkArea = new LinkArea(0, 0); 
	    
            // It's hard to read .Text property of LinkLabel correctly
            // each .Links[i] contains >.Start< and >.Length< properties.
            // For example: if we have properties Start = 0 and Length = 10 ,
            // it means the first 10 chars are hyper linked...
        }  // RemoveLinkLabelLinks


        /// <summary>
        /// Converts an array to a string with the elements' string representations separated 
        /// by the EOL character
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        public static string ConvertArrayToString(Array array)
        {
            return ConvertArrayToString(array, 0);
        } // ConvertArrayToString


        /// <summary>
        /// Converts a multi-dimension array item's index to string like [i,j,k...]
        /// </summary>
        /// <param name="index">index vector</param>
        /// <returns>"[i,j,k,l...]"</returns>
        private static string MultiDimensionArrayIndexToString(int[] index)
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < index.Length; i++)
            {
                // No comma follows the last index: {1,2,3} gives "[1,2,3]", and an empty vector
                // gives "[]".
                sb.AppendFormat("{0}{1}", index[i], (i < index.Length - 1 ? "," : ""));
            }
            sb.Append("]");
            return sb.ToString();
        } // MultiDimensionalArrayIndexToString


        /// <summary>
        /// Maintains an array if it's an array of value items
        /// </summary>
        /// <param name="array">array to be checked</param>
        /// <returns>true if the array is an array of value items</returns>
        public static bool IsArrayOfValueTypeItems(Array array)
        {
            return IsArrayOfValueTypeItems(array, true);
        } // IsArrayOfValueTypeItems


        /// <summary>
        /// Displays an error message box from an SDK object
        /// </summary>
        /// <param name="pSdkManager">Web SDK manager</param>
        /// <param name="strSdkModuleID">SDK manager's module identifier</param>
        /// <param name="strErrorMessage">error message</param>
        public static void ShowSdkErrorMessageBox(ISDKManager pSdkManager, string strSdkModuleID, string strErrorMessage)
        {
            // The host SDK manager may not implement the user interaction interface. In that case
            // the message is only written to the log, with no dialog shown.
            if (pSdkManager is ISDKUserInteraction)
            {
                ISDKUserInteraction pSdkUserInteraction = (ISDKUserInteraction)pSdkManager;
                
                pSdkUserInteraction.ErrorMessage(strSdkModuleID, strErrorMessage);
            }
            else
            {
                // The error text is wrapped in an Exception so that the logger records it together
                // with the fixed explanation.
                Log.Error(null, "Unable cast ISDKManager interface to ISDKUserInteraction interface to display error message.", new Exception(strErrorMessage));
            }
        } // ShowSdkErrorMessageBox

        #region printf method replacement stuff

        /// <summary>
        /// Replacement of printf() function
        /// </summary>
        public static string SinglePrintf(string strFormat, object oValue)
        {
            // A null value always gives an empty string, whatever the format.
            string strResult = string.Empty;

            if (oValue != null)
            {
                TypeCode tcSrc = Convert.GetTypeCode(oValue);

                // Check if source data type is valid
                bool bSrcValid = false;
                // Only primitive numeric types, char and string are formatted. Other types such as
                // bool or DateTime raise an assert, are logged, and fall back to ToString().
                switch (tcSrc)
                {
                    case TypeCode.Char: // char
                    case TypeCode.Int16:
                    case TypeCode.UInt16:
                    case TypeCode.Int32:
                    case TypeCode.UInt32:
                    case TypeCode.Int64:
                    case TypeCode.UInt64:
                    case TypeCode.Decimal:
                    case TypeCode.Double:
                    case TypeCode.Single:
                    case TypeCode.Byte: // byte
                    case TypeCode.SByte: // sbyte
                    case TypeCode.String:
                        bSrcValid = true;
                        break;
                    default:
                        string strUnsupportedType = string.Format(
                            "SinglePrintf: The type '{0}' of value '{1}' is unsupported.",
                            oValue.GetType(),
                            oValue);
                        Trace.Assert(
                            false,
                            strUnsupportedType);
                        Log.Error(null, strUnsupportedType);
                        break;
                }

                // Convert value with Format()
                if (strFormat != null && strFormat != string.Empty && bSrcValid)
                {
                    strFormat = strFormat.Replace("%%", "%"); // escaped % char - not necessary at .NET environment, but to prevent incompatibility we'll parse it too

                    strFormat = strFormat.Replace("{", "{{"); // convert format string to .NET-compiant nested format string (c -> {c})
                    strFormat = strFormat.Replace("}", "}}");   // convert format string to .NET-compiant nested format string (c -> {c})

                    // Groups: 1 flags, 2 width, 3 precision digits, 4 h/l length modifier (matched
                    // but never read), 5 conversion char. Groups.Count includes group 0, which
                    // gives 6.
                    string strPrintfFormatRegEx = @"%{1}([-+0 #]*)(\d*)(?:\.(\d*))?([hl])?([cCdiouxXeEfgGnps]{1})";

                    string strConvertedValue = string.Empty;
                    // Only the first conversion in the format string is handled, because this
                    // formats a single value.
                    Match m = Regex.Match(strFormat, strPrintfFormatRegEx, RegexOptions.Singleline);
                    if (m.Success && m.Groups.Count == 6)
                    {
                        // Flags
                        string strFlags = m.Groups[1].Success ? m.Groups[1].Value : string.Empty; // list of flags
                        bool bFlagLeftAlign = (strFlags.IndexOf("-") != -1); // Flag (-)
                        bool bFlagSign = (strFlags.IndexOf('+') != -1);      // Flag (+)
                        bool bFlagSpace = (strFlags.IndexOf(' ') != -1);     // Flag ( )
                        bool bFlagZeroPadding = (strFlags.IndexOf('0') != -1); // Flag (0)
                        bool bFlagAltForm = (strFlags.IndexOf('#') != -1);   // Flag (#)

                        // Width
                        string strWidth = m.Groups[2].Success ? m.Groups[2].Value : string.Empty; // Width
                        // A width without digits means 0, that is, no minimum width.
                        int iWidth = strWidth.Length > 0 ? int.Parse(strWidth) : 0;

                        // Precision
                        bool bPrecisionSuccess = m.Groups[3].Success;
                        string strPrecision = bPrecisionSuccess ? m.Groups[3].Value : string.Empty; // Precision
                        int iPrecision = strPrecision.Length > 0 ? int.Parse(strPrecision) : 0;
                        // Precision is normalised to its number so that it can go into .NET format
                        // strings: ".05" becomes "5", and a bare "." becomes "0", as in printf.
                        strPrecision = bPrecisionSuccess?iPrecision.ToString():string.Empty;

                        // Conversion-type
                        string strConversion = m.Groups[5].Success ? m.Groups[5].Value : string.Empty;

                        // check flags
                        if (bFlagSign)
                        {
                            if (bFlagSpace)
                            {
                                // In printf, '+' wins over ' ', so a positive value never gets
                                // both a plus sign and a space.
                                bFlagSpace = false; // (+) flag has precedence over space flag ( )
                            }
                        }

                        string strSignFormat = string.Empty; // default format for absence of [+,space,-]
                        if (bFlagSign)       // (+) flag for positive number will add '+' symbol before a positive number
                        {
                            strSignFormat = "+";
                        }
                        else if (bFlagSpace) // ( ) flag for positive number will add '( )' symbol before a positive number
                        {
                            strSignFormat = " ";
                        }

                        if (bFlagLeftAlign)  // (-) flag has precedence to zero padding (0) flag
                        {
                            if (bFlagZeroPadding)
                            {
                                // With '-', zero padding is dropped except for octal with an
                                // explicit precision, because padded zeros on the right would
                                // change the value.
                                bFlagZeroPadding = (bPrecisionSuccess && strConversion == "o");
                            }
                        }
                           

                        //-----------------------------
                        string strFormatAlign = "{0}"; // default format for absence of (-)

                        // Width 0 or 1 needs no alignment, because any non-empty result already
                        // fills it. For "%-8d" the alignment format becomes "{0,-8}", which gives
                        // "42      " for 42.
                        if (iWidth > 1)
                        {
                            strFormatAlign = string.Format(",{0}{1}", bFlagLeftAlign ? "-" : "", iWidth); // (-) flag means left align (default is right align)
                            strFormatAlign = string.Format("{{0{0}}}", strFormatAlign);
                        }

                        try
                        {
                            switch (strConversion)
                            {
                                case "c": // character
                                case "C": // character (from ACP)
                                    switch (tcSrc)
                                    {
                                        case TypeCode.String:
                                            // A string longer than one char gives only its first
                                            // char: "abc" prints 'a'.
                                            if (tcSrc == TypeCode.String && oValue.ToString().Length > 1)
                                            {
                                                oValue = oValue.ToString()[0]; // get a first char of the string
                                            }
                                            break;
                                        case TypeCode.Byte: // byte
                                            // do nothing
                                            break;
                                        case TypeCode.SByte: // sbyte
                                            oValue = (byte)(sbyte)oValue;
                                            break;
                                        case TypeCode.Int16:
                                            oValue = (byte)(Int16)oValue;
                                            break;
                                        case TypeCode.UInt16:
                                            oValue = (byte)(UInt16)oValue;
                                            break;
                                        case TypeCode.Int32:
                                            // Numeric values are cut to their low byte before
                                            // conversion to char. 321 becomes 65, which gives 'A'.
                                            oValue = (byte)(Int32)oValue;
                                            break;
                                        case TypeCode.UInt32:
                                            oValue = (byte)(UInt32)oValue;
                                            break;
                                        case TypeCode.Int64:
                                            oValue = (byte)(Int64)oValue;
                                            break;
                                        case TypeCode.UInt64:
                                            oValue = (byte)(UInt64)oValue;
                                            break;
                                        case TypeCode.Decimal:
                                            oValue = (byte)(decimal)oValue;
                                            break;
                                        case TypeCode.Double:
                                            oValue = (byte)(double)oValue;
                                            break;
                                        case TypeCode.Single:
                                            oValue = (byte)(float)oValue;
                                            break;
                                    }
                                    strConvertedValue = Convert.ToChar(oValue).ToString();

                                    // Zero padding for %c puts '0' chars before the character up
                                    // to the width: "%03c" with 'A' gives "00A".
                                    if (bFlagZeroPadding && iWidth > strConvertedValue.Length)
                                    {
                                        string strFormat0 = string.Format("{{0:d{0}}}", iWidth - strConvertedValue.Length);
                                        strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);
                                    }

                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;
                                
                                case "d": // signed decimal integer
                                case "i": // signed decimal integer
                                    switch (tcSrc)
                                    {
                                        case TypeCode.Char:
                                        case TypeCode.Single:
                                        case TypeCode.Double:
                                        case TypeCode.Decimal:
                                        case TypeCode.String:
                                            // Convert.ToInt64 rounds to even rather than
                                            // truncating, so 2.5 gives 2 and 3.5 gives 4. Strings
                                            // must hold an integer text.
                                            oValue = Convert.ToInt64(oValue);
                                            break;
                                        case TypeCode.Byte: // byte
                                            // do nothing
                                            break;
                                        case TypeCode.SByte: // sbyte
                                            // do nothing
                                            break;
                                    }

                                    // The .NET "d" precision pads digits with zeros in the same
                                    // way as the printf precision: 42 with "%.5d" gives "00042",
                                    // and -42 gives "-00042".
                                    strConvertedValue = string.Format("{{0:d{0}}}", strPrecision);
                                    strConvertedValue = string.Format(strConvertedValue, oValue);
                                    // Negative numbers already carry their sign, so a '+' or ' '
                                    // flag must not add a second one.
                                    if (strConvertedValue.StartsWith("-"))
                                        strSignFormat = string.Empty;

                                    if (bFlagZeroPadding)
                                    {
                                        // The zero padding target is the precision when one is
                                        // given and the width otherwise, and it counts the sign
                                        // char. "%+05d" with 42 pads "00" to "0042", then adds
                                        // "+", which gives "+0042".
                                        if ((bPrecisionSuccess ? iPrecision : iWidth) > strConvertedValue.Length + strSignFormat.Length)
                                        {
                                            string strFormat0 = string.Format("{{0:d{0}}}", (bPrecisionSuccess ? iPrecision : iWidth) - (strConvertedValue.Length + strSignFormat.Length));
                                            strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);

                                            // move '-' symbol to begin line of the string, because formatting character '0' is inserted after '-' symbol
                                            int iPos = strConvertedValue.IndexOf('-');
                                            // Zeros are placed before the number, so the '-' must
                                            // move to the front: "00-42" becomes "-0042".
                                            if (iPos > 0)
                                            {
                                                strConvertedValue = strConvertedValue.Remove(iPos, 1).Insert(0, "-");
                                            }
                                        }
                                    }

                                    // The sign is added before alignment, so it counts toward the
                                    // field width.
                                    strConvertedValue = string.Format(strFormatAlign, strSignFormat + strConvertedValue);  // align value
                                    break;
                                
                                case "o": // unsigned octal integer
                                    switch (tcSrc)
                                    {
                                        case TypeCode.Byte: // byte
                                            strConvertedValue = Convert.ToString((byte)oValue, 8);
                                            break;
                                        
                                        case TypeCode.Char: // char
                                            // For a char only the low byte is used for octal.
                                            strConvertedValue = Convert.ToString((byte)(char)oValue, 8);
                                            break;

                                        case TypeCode.SByte: // sbyte
                                            strConvertedValue = Convert.ToString((byte)(sbyte)oValue, 8);
                                            break;
                                        case TypeCode.Int16:
                                            strConvertedValue = Convert.ToString((Int16)oValue, 8);
                                            break;
                                        case TypeCode.UInt16:
                                            // Unsigned values are cast to the signed type of the
                                            // same size. Convert.ToString with base 8 prints the
                                            // same bits, so UInt16 65535 gives "177777".
                                            strConvertedValue = Convert.ToString((Int16)(UInt16)oValue, 8);
                                            break;
                                        case TypeCode.Int32:
                                            // Negative values print as two's complement in octal,
                                            // as printf does for unsigned: Int32 -1 gives
                                            // "37777777777".
                                            strConvertedValue = Convert.ToString((Int32)oValue, 8);
                                            break;
                                        case TypeCode.UInt32:
                                            strConvertedValue = Convert.ToString((Int32)(UInt32)oValue, 8);
                                            break;
                                        case TypeCode.Int64:
                                            strConvertedValue = Convert.ToString((Int64)oValue, 8);
                                            break;
                                        case TypeCode.Decimal:
                                            strConvertedValue = Convert.ToString((Int64)(decimal)oValue, 8);
                                            break;
                                        case TypeCode.Double:
                                            strConvertedValue = Convert.ToString((Int64)(double)oValue, 8);
                                            break;
                                        case TypeCode.Single:
                                            strConvertedValue = Convert.ToString((Int64)(float)oValue, 8);
                                            break;
                                        case TypeCode.String:
                                            // Strings are parsed as double and then truncated to
                                            // an integer, so "9.7" prints "11" (9 in octal).
                                            strConvertedValue = Convert.ToString((Int64)double.Parse((string)oValue), 8);
                                            break;
                                        case TypeCode.UInt64:
                                            strConvertedValue = Convert.ToString((Int64)(UInt64)oValue, 8);
                                            break;
                                    }

                                    if (bFlagAltForm) // (#) flag
                                    {
                                        // The '#' flag makes sure that the octal result starts
                                        // with '0': 8 gives "10" and then "010". With a precision
                                        // the zero padding target is the precision instead.
                                        int iAltLength = (bPrecisionSuccess && (iPrecision > strConvertedValue.Length || oValue.Equals(Convert.ChangeType(0, oValue.GetType())))) ? iPrecision : strConvertedValue.Length + 1;
                                        strConvertedValue = strConvertedValue.PadLeft(iAltLength, '0');
                                    }

                                    if (bFlagZeroPadding)
                                    {
                                        if ((bPrecisionSuccess ? iPrecision : iWidth) > strConvertedValue.Length)
                                        {
                                            string strFormat0 = string.Format("{{0:d{0}}}", (bPrecisionSuccess ? iPrecision : iWidth) - strConvertedValue.Length);
                                            strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);
                                        }
                                    }

                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;
                                
                                case "u": // unsigned decimal integer
                                    switch (tcSrc)
                                    {
                                        case TypeCode.Char: // char
                                            oValue = Convert.ToByte(oValue);
                                            break;

                                        case TypeCode.SByte: // sbyte
                                            // Signed values are reinterpreted as unsigned of the
                                            // same size, so Int32 -1 prints 4294967295, as printf
                                            // does for %u.
                                            oValue = (byte)(sbyte)oValue;
                                            break;
                                        case TypeCode.Int16:
                                            oValue = (UInt16)(Int16)oValue;
                                            break;
                                        case TypeCode.Int32:
                                            oValue = (UInt32)(Int32)oValue;
                                            break;
                                        case TypeCode.Int64:
                                            oValue = (UInt64)(Int64)oValue;
                                            break;
                                        case TypeCode.Decimal:
                                            oValue = (UInt64)(decimal)oValue;
                                            break;
                                        case TypeCode.Double:
                                            oValue = (UInt64)(double)oValue;
                                            break;
                                        case TypeCode.Single:
                                            oValue = (UInt64)(float)oValue;
                                            break;
                                        case TypeCode.String:
                                            oValue = (UInt64)Double.Parse((string)oValue);
                                            break;
                                    }
                                    strConvertedValue = string.Format("{{0:d{0}}}", strPrecision);
                                    strConvertedValue = string.Format(strConvertedValue, oValue);

                                    if (bFlagZeroPadding)
                                    {
                                        if ((bPrecisionSuccess ? iPrecision : iWidth) > strConvertedValue.Length)
                                        {
                                            string strFormat0 = string.Format("{{0:d{0}}}", (bPrecisionSuccess ? iPrecision : iWidth) - strConvertedValue.Length);
                                            strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);
                                        }
                                    }

                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;
                                
                                case "x": // unsigned hexadecimal integer
                                case "X": // unsigned hexadecimal integer capital
                                    switch (tcSrc)
                                    {
                                        case TypeCode.Char: // char
                                            // Char is turned into a number first, because .NET hex
                                            // format strings do not accept char.
                                            oValue = Convert.ToByte(oValue);
                                            break;

                                        case TypeCode.SByte: // sbyte
                                            // Sign reinterpretation makes negative values print as
                                            // their two's complement bits: Int16 -1 gives "ffff".
                                            oValue = (Byte)(sbyte)oValue;
                                            break;
                                        case TypeCode.Int16:
                                            oValue = (UInt16)(Int16)oValue;
                                            break;
                                        case TypeCode.Int32:
                                            oValue = (UInt32)(Int32)oValue;
                                            break;
                                        case TypeCode.Int64:
                                            oValue = (UInt64)(Int64)oValue;
                                            break;
                                        case TypeCode.Decimal:
                                            oValue = (UInt64)(decimal)oValue;
                                            break;
                                        case TypeCode.Double:
                                            oValue = (UInt64)(double)oValue;
                                            break;
                                        case TypeCode.Single:
                                            oValue = (UInt64)(float)oValue;
                                            break;
                                        case TypeCode.String:
                                            oValue = (UInt64)double.Parse((string)oValue);
                                            break;
                                    }

                                    // The conversion letter is reused as the .NET format
                                    // specifier, so "x" gives lowercase and "X" uppercase digits.
                                    // For example 255 with "%.4x" gives "00ff".
                                    strConvertedValue = string.Format("{{0:{0}{1}}}", strConversion, strPrecision);
                                    strConvertedValue = string.Format(strConvertedValue, oValue);

                                    string strSignHexNot0 = string.Empty; // hex format sign symbol, for exmple (0x34)
                                    // As in printf, '#' adds the "0x" or "0X" prefix only for
                                    // non-zero values.
                                    if (bFlagAltForm && !oValue.Equals(Convert.ChangeType(0, oValue.GetType())))
                                    {
                                        strSignHexNot0 = string.Format("0{0}", strConversion); // '0x'
                                    }

                                    if (bFlagZeroPadding)
                                    {
                                        // The prefix counts toward the width but not toward the
                                        // precision. "%#06x" with 255 gives "0x" + "00" + "ff" =
                                        // "0x00ff".
                                        if ((bPrecisionSuccess ? iPrecision : iWidth - strSignHexNot0.Length) > strConvertedValue.Length)
                                        {
                                            string strFormat0 = string.Format("{{0:d{0}}}", ((bPrecisionSuccess ? iPrecision : iWidth - strSignHexNot0.Length) - strConvertedValue.Length));
                                            strConvertedValue = string.Format("{0}{1}{2}", strSignHexNot0, string.Format(strFormat0, 0), strConvertedValue);
                                        }
                                        else
                                            strConvertedValue = string.Concat(strSignHexNot0, strConvertedValue);
                                    }
                                    else
                                        strConvertedValue = string.Concat(strSignHexNot0, strConvertedValue);

                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;
                                
                                case "e": // double float capital scientific notation
                                case "E": // double float scientific notation
                                case "f": // double float
                                case "g": // double float scientific notation or decimal float
                                case "G": // double float scientific notation or decimal float capital
                                    switch (tcSrc)
                                    {
                                        case TypeCode.Char:
                                        case TypeCode.String:
                                            // Text and chars are parsed as double in the current
                                            // culture before they are formatted.
                                            oValue = double.Parse(oValue.ToString());
                                            break;
                                        default:
                                            // do nothing
                                            break;
                                    }

                                    if (!bPrecisionSuccess)
                                    {
                                        // Printf uses 6 digits when no precision is given. For "g"
                                        // and "G" this means 6 significant digits, and for "e",
                                        // "f" and "E" it means 6 digits after the point.
                                        strPrecision = "6"; // default precision (Printf())
                                    }
                                    strConvertedValue = string.Format("{{0:{0}{1}}}", strConversion, strPrecision);
                                    // .NET writes exponents with at least three digits, so 1.5
                                    // with "%e" gives "1.500000e+000". All of these chars count
                                    // toward the width.
                                    strConvertedValue = string.Format(strConvertedValue, oValue);

                                    if (!strConvertedValue.StartsWith("-"))
                                    {
                                        if (bFlagSign)
                                        {
                                            strConvertedValue = string.Concat("+", strConvertedValue);
                                        }
                                        else if (bFlagSpace)
                                        {
                                            strConvertedValue = string.Concat(" ", strConvertedValue);
                                        }
                                    }

                                    // In Printf():
                                    //   The result will always contain a decimal point, even if no digits follow the point.
                                    string strDecimalSeparator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                                    // The decimal separator is looked up in the current culture,
                                    // because string.Format above also used the current culture.
                                    if (bFlagAltForm && strConvertedValue.IndexOf(strDecimalSeparator) == -1 && strConvertedValue.ToUpper(CultureInfo.InvariantCulture).IndexOf("E") == -1)
                                    {
                                        strConvertedValue += ".0";
                                    }
                                    
                                    // In Printf():
                                    //   Signs and exponents (like e-005) also counted.
                                    if (bFlagZeroPadding && iWidth > strConvertedValue.Length)
                                    {
                                        // Zeros go before the whole string, including any sign,
                                        // which is then moved to the front: "%08.2f" with -1.5
                                        // gives "000-1.50" and then "-0001.50".
                                        string strFormat0 = string.Format("{{0:d{0}}}", iWidth - strConvertedValue.Length);
                                        strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);

                                        // move '-' symbol to begin line of the string, because formatting character '0' is inserted after '-' symbol
                                        int iPos = strConvertedValue.IndexOf('-');
                                        // A '-' that directly follows the exponent letter belongs
                                        // to the exponent and is not moved.
                                        if (iPos > 0 && strConvertedValue.ToUpper(System.Globalization.CultureInfo.InvariantCulture)[iPos - 1] != 'E')
                                        {
                                            strConvertedValue = strConvertedValue.Remove(iPos, 1).Insert(0, "-");
                                        }
                                        else if (bFlagSign)
                                        {
                                            iPos = strConvertedValue.IndexOf('+');
                                            if (iPos > 0 && strConvertedValue.ToUpper(CultureInfo.InvariantCulture)[iPos - 1] != 'E')
                                            {
                                                strConvertedValue = strConvertedValue.Remove(iPos, 1).Insert(0, "+");
                                            }
                                        }
                                        else if (bFlagSpace)
                                        {
                                            iPos = strConvertedValue.IndexOf(' ');
                                            if (iPos > 0)
                                            {
                                                strConvertedValue = strConvertedValue.Remove(iPos, 1).Insert(0, " ");
                                            }
                                        }
                                    }

                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;
                                
                                case "s": // string
                                    strConvertedValue = oValue.ToString();

                                    // For %s, the precision is the maximum number of characters:
                                    // "%.3s" with "abcdef" gives "abc".
                                    if (bPrecisionSuccess && strConvertedValue.Length > iPrecision)
                                    {
                                        strConvertedValue = strConvertedValue.Substring(0, iPrecision);
                                    }

                                    // Zero padding also applies to strings, with '0' chars put
                                    // before the text up to the width.
                                    if (bFlagZeroPadding && iWidth > strConvertedValue.Length)
                                    {
                                        string strFormat0 = string.Format("{{0:d{0}}}", iWidth - strConvertedValue.Length);
                                        strConvertedValue = string.Format("{0}{1}", string.Format(strFormat0, 0), strConvertedValue);
                                    }
                                    strConvertedValue = string.Format(strFormatAlign, strConvertedValue); // align value
                                    break;

                                // %n and %p produce no text here, so the value's ToString() is
                                // used further down.
                                case "n": // not converted
                                case "p": // not converted
                                    break;

                                default:
                                    string strIncorrectFormat = string.Format(
                                        "SinglePrintf: The printf format is incorrect: {0}",
                                        strFormat);
                                    Trace.Assert(
                                        false,
                                        strIncorrectFormat);
                                    Log.Error(null, strIncorrectFormat);
                                    break;
                            }
                        }
                        catch (Exception err)
                        {
                            string strValueToFormatString = string.Format(
                                "SinglePrintf: Unable convert the value '{0}' to the printf format: {1}",
                                oValue, strFormat);
                            
                            Trace.Assert(
                                false, 
                                strValueToFormatString,
                                err.ToString());
                            Log.Error(null, strValueToFormatString, err);
                        }

                        // default conversion
                        if (strConvertedValue == string.Empty)
                        {
                            // An empty conversion result, caused by an error or by %n or %p, falls
                            // back to the value's ToString().
                            strConvertedValue = oValue.ToString(); // unexpected conversion-type [cCdiouxXeEfgGnps] symbol
                        }

                        // Only the conversion text is replaced and the rest of the format is kept:
                        // "U=%d V" with 5 gives "U=5 V". Identical copies of the same conversion
                        // are all replaced.
                        strConvertedValue = strFormat.Replace(m.Value, strConvertedValue);
                    }

                    if (strConvertedValue != string.Empty)
                    {
                        strResult = strConvertedValue;
                    }
                    else
                    {
                        // When no printf conversion is found in the format, the format text is
                        // dropped and only the value's ToString() is returned.
                        strResult = oValue.ToString(); // default value
                    }
                }
                else
                {
                    // An empty or null format, or an unsupported value type, gives the plain
                    // ToString() of the value.
                    strResult = oValue.ToString(); // default value
                }
            }
            return strResult;
        } // SinglePrintf

        #endregion
        #endregion // Public methods
    } // CCommonUsed


    /// <summary>
    /// Ordinary string builder wrapper
    /// </summary>
    public sealed class CStringBuilderWrapper
    {
        /// <summary>
        /// This builder may be null. Writes are then silently dropped, Length is 0, and ToString
        /// returns the type name.
        /// </summary>
        private StringBuilder m_sb;

        /// <summary>
        /// Ctor
        /// </summary>
        public CStringBuilderWrapper()
            : this(new StringBuilder())
        {
        } // Ctor


        /// <summary>
        /// New line symbol backing field
        /// </summary>
        private string m_NewLine = "\n";

        /// <summary>
        /// Tab backing field
        /// </summary>
        private string m_Tab     = "\t";


        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="stringBuilder">string builder</param>
        public CStringBuilderWrapper(StringBuilder stringBuilder)
        {
            m_sb = stringBuilder;
        } // Ctor


        /// <summary>
        /// Gets or sets inner string builder
        /// </summary>
        public StringBuilder InnerStringBuilder 
        { 
            get
            {
                return m_sb;
            }
            set
            {
                m_sb = value;
            }
        } // InnerStringBuilder
        
        
        /// <summary>
        /// Gets or sets new line symbol
        /// </summary>
        public string NewLine
        {
            get
            {
                return m_NewLine;
            }
            set
            {
                if (m_NewLine != value)
                {
                    if (m_sb != null)
                    {
                        // Changing NewLine rewrites every new line already written in the buffer,
                        // so earlier and later text stay consistent.
                        m_sb.Replace(m_NewLine, value);
                    }
                    m_NewLine = value;
                }
            }
        } // NewLine


        /// <summary>
        /// Gets or setts tab symbol
        /// </summary>
        public string Tab
        {
            get
            {
                return m_Tab;
            }
            set
            {
                if (m_Tab != value)
                {
                    if (m_sb != null)
                    {
                        // The replacement covers every tab in the buffer, including tabs that were
                        // written as part of values and not as indentation.
                        m_sb.Replace(m_Tab, value);
                    }
                    m_Tab = value;
                }
            }
        } // Tab


        /// <summary>
        /// Writes a string to inner string builder
        /// </summary>
        /// <param name="value">string to write</param>
        public void Write(string value)
        {
            if (m_sb != null)
            {
                m_sb.Append(value);
            }
        } // Write


        /// <summary>
        /// Writes a string to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="value">string to write</param>
        public void Write(int indentTabsCount, string value)
        {
            // A zero or negative count writes no indentation.
            for (int i = 0; i < indentTabsCount; i++)
            {
                Write(Tab);
            }
            Write(value);
        } // Write


        /// <summary>
        /// Writes a string to inner string builder with format
        /// </summary>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void Write(string format, params object[] args)
        {
            // Braces in format must be doubled for literal output, because this overload always
            // runs string.Format.
            Write(string.Format(format, args));
        } // Write


        /// <summary>
        /// Writes a string to inner string bulder with format and indents tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void Write(int indentTabsCount, string format, params object[] args)
        {
            Write(indentTabsCount, string.Format(format, args));
        } // Write


        /// <summary>
        /// Writes a string and new line to inner string builder
        /// </summary>
        /// <param name="value">string to be written</param>
        public void WriteLine(string value)
        {
            // The value is passed as a format argument, so braces inside it are written literally
            // and are not parsed as placeholders.
            Write("{0}{1}", value, NewLine);
        } // WriteLine


        /// <summary>
        /// Writes a string and new line to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="value">string to be written</param>
        public void WriteLine(int indentTabsCount, string value)
        {
            // Indentation is written before the text. The new line comes after the text, so the
            // next line starts unindented.
            Write(indentTabsCount, "{0}{1}", value, NewLine);
        } // WriteLine


        /// <summary>
        /// Writes a string and new line to inner string builder with format
        /// </summary>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void WriteLine(string format, params object[] args)
        {
            // The formatted text is passed on as a value, so braces that the arguments produce are
            // not formatted a second time.
            WriteLine(string.Format(format, args));
        } // WriteLine


        /// <summary>
        /// Writes a string and new line to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void WriteLine(int indentTabsCount, string format, params object[] args)
        {
            WriteLine(indentTabsCount, string.Format(format, args));
        } // WriteLine


        /// <summary>
        /// Writes a string to inner string builder
        /// </summary>
        /// <param name="value">string to write</param>
        public void w(string value)
        {
            // The w and wl members are short aliases for Write and WriteLine and behave exactly
            // like them.
            Write(value);
        } // w


        /// <summary>
        /// Writes a string to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="value">string to write</param>
        public void w(int indentTabsCount, string value)
        {
            Write(indentTabsCount, value);
        } // w


        /// <summary>
        /// Writes a string to inner string builder with format
        /// </summary>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void w(string format, params object[] args)
        {
            Write(format, args);
        } // w


        /// <summary>
        /// Writes a string to inner string bulder with format and indents tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void w(int indentTabsCount, string format, params object[] args)
        {
            Write(indentTabsCount, format, args);
        } // w


        /// <summary>
        /// Writes a string and new line to inner string builder
        /// </summary>
        /// <param name="value">string to be written</param>
        public void wl(string value)
        {
            WriteLine(value);
        } // wl


        /// <summary>
        /// Writes a string and new line to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="value">string to be written</param>
        public void wl(int indentTabsCount, string value)
        {
            WriteLine(indentTabsCount, value);
        } // wl


        /// <summary>
        /// Writes a string and new line to inner string builder with format
        /// </summary>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void wl(string format, params object[] args)
        {
            WriteLine(format, args);
        } // wl


        /// <summary>
        /// Writes a string and new line to inner string builder with indent tabs count
        /// </summary>
        /// <param name="indentTabsCount">indent tabs count</param>
        /// <param name="format">format string</param>
        /// <param name="args">arguments</param>
        public void wl(int indentTabsCount, string format, params object[] args)
        {
            WriteLine(indentTabsCount, format, args);
        } // wl


        /// <summary>
        /// Gets inner string builder length
        /// </summary>
        public int Length
        {
            get
            {
                return m_sb == null ? 0 : m_sb.Length;
            }
        } // Length


        /// <summary>
        /// Gets literal string representation
        /// </summary>
        /// <returns>literal string representation</returns>
        public override string ToString()
        {
            // Without an inner builder this returns the type name, not an empty string.
            return m_sb != null ? m_sb.ToString() : base.ToString();
        } // ToString
    } // CStringBuilderWrapper
} // ZenbeFen.GenericUI.Framework
