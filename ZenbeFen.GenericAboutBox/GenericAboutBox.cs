using System.Windows.Forms;
using SDKTYPELIBLib;
using ZenbeFen.GenericUI.Framework.SdkLayer;

namespace ZenbeFen.GenericAboutBox
{
    /// <summary>
    /// About box of a DTM, hosted as an SDK module: once the host has initialised it, it reads the DTM's information
    /// through the SDK manager and shows one line per text the Get* methods supply; a method that answers false
    /// leaves its line out.
    /// </summary>
    public abstract class GenericAboutBox : CSdkModuleBaseControl
    {
        private readonly FlowLayoutPanel _pnlLines = new FlowLayoutPanel();

        protected GenericAboutBox()
        {
            _pnlLines.Dock = DockStyle.Fill;
            _pnlLines.FlowDirection = FlowDirection.TopDown;
            _pnlLines.WrapContents = false;
            _pnlLines.Padding = new Padding(10);
            this.Controls.Add(_pnlLines);
        }

        /// <summary>The DTM's information, as the host's SDK manager gives it.</summary>
        protected ISDKDDInformation SDKDDInformation
        {
            get { return this.SDKManager == null ? null : this.SDKManager.DDInformation; }
        }

        /// <summary>The three lines that say what the DTM is and who made it.</summary>
        protected abstract bool GetMetaInfo(out string strMeta1, out string strMeta2, out string strMeta3);

        /// <summary>The DD information names no manufacturer; an about box that knows it says so.</summary>
        protected virtual bool GetManufacturerName(out string strManufacturer)
        {
            strManufacturer = "";
            return false;
        }

        /// <summary>The DD information names no device type version; an about box that knows it says so.</summary>
        protected virtual bool GetDeviceTypeVersion(out string strDeviceTypeVersion)
        {
            strDeviceTypeVersion = "";
            return false;
        }

        protected virtual bool GetCompilationTime(out string strCompilationTime)
        {
            strCompilationTime = this.SDKDDInformation.CompilationTime;
            return !string.IsNullOrEmpty(strCompilationTime);
        }

        /// <summary>The DD information names no classification; an about box that knows it says so.</summary>
        protected virtual bool GetClassificationName(out string strClassification)
        {
            strClassification = "";
            return false;
        }

        protected virtual bool GetDTMVersion(out string strDTMVersion)
        {
            ISDKDDInformation3 pInformation3 = this.SDKDDInformation as ISDKDDInformation3;
            strDTMVersion = pInformation3 == null ? "" : pInformation3.DtmVersion;
            return !string.IsNullOrEmpty(strDTMVersion);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            _pnlLines.Controls.Clear();
            string strMeta1, strMeta2, strMeta3, strText;
            if (GetMetaInfo(out strMeta1, out strMeta2, out strMeta3))
            {
                AddLine("", strMeta1);
                AddLine("", strMeta2);
                AddLine("", strMeta3);
            }
            if (GetManufacturerName(out strText)) AddLine("Manufacturer: ", strText);
            if (GetDeviceTypeVersion(out strText)) AddLine("Device type version: ", strText);
            if (GetCompilationTime(out strText)) AddLine("Compilation time: ", strText);
            if (GetClassificationName(out strText)) AddLine("Classification: ", strText);
            if (GetDTMVersion(out strText)) AddLine("DTM version: ", strText);
        }

        private void AddLine(string strCaption, string strText)
        {
            if (!string.IsNullOrEmpty(strText))
            {
                _pnlLines.Controls.Add(new Label { AutoSize = true, Text = strCaption + strText });
            }
        }
    }
}
