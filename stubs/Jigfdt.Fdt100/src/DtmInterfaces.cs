// Stand-in for the FDT 1.2 / 1.2.1 interop interfaces (Jigfdt.Fdt100) that a frame application provides.
// This file: the interfaces a DTM (and its ActiveX user interface) implements and the frame calls.
// Only the members that code of this repository calls or implements; the XML arguments follow the FDT schemas.

namespace Jigfdt.Fdt100
{
    /// <summary>Life cycle of a DTM, called by the frame.</summary>
    public interface IDtm
    {
        /// <summary>Opens the DTM for the user described by the FDT user-information XML.</summary>
        bool Config(string userInfo);

        /// <summary>Returns the FDT functions XML of the DTM for the given operation state.</summary>
        string GetFunctions(string operationState);

        /// <summary>Starts the function named in the FDT function-call XML; the end is reported through
        /// IDtmEvents.OnInvokedFunctionFinished under the same invoke id.</summary>
        bool InvokeFunctionRequest(string invokeId, string functionCall);

        /// <summary>Tells the DTM whether it may open its own (private) dialogs.</summary>
        bool PrivateDialogEnabled(bool enabled);

        /// <summary>Hands the DTM the communication interface of its parent channel.</summary>
        bool SetCommunication(IFdtCommunication communication);

        /// <summary>Releases the DTM before the frame drops it.</summary>
        bool ReleaseDtm();
    }

    /// <summary>FDT 1.2.1 extension of IDtm.</summary>
    public interface IDtm2
    {
        /// <summary>Gives the DTM its system tag, the frame's container and the label the frame shows for it.</summary>
        bool Environment2(string systemTag, IFdtContainer container, string systemGuiLabel);

        bool SetSystemGuiLabel(string systemGuiLabel);
    }

    /// <summary>Catalogue information of a DTM.</summary>
    public interface IDtmInformation
    {
        /// <summary>Returns the FDT DTM-information XML.</summary>
        string GetInformation();
    }

    /// <summary>FDT 1.2.1 device identification.</summary>
    public interface IDtmInformation2
    {
        /// <summary>Returns the identification XML of the device type for the given protocol.</summary>
        string GetDeviceIdentificationInformation(string request, string protocolId);
    }

    /// <summary>Offline parameter exchange of a DTM (FDT parameter XML).</summary>
    public interface IDtmParameter
    {
        string GetParameters(string parameterPath);

        bool SetParameters(string parameterPath, string xmlDocument);
    }

    /// <summary>Online parameter exchange of a DTM with its device.</summary>
    public interface IDtmOnlineParameter
    {
        /// <summary>Reads the device into the DTM; ends with IDtmEvents.OnUploadFinished.</summary>
        bool UploadRequest(string invokeId);

        /// <summary>Writes the DTM's data into the device; ends with IDtmEvents.OnDownloadFinished.</summary>
        bool DownloadRequest(string invokeId);

        bool CancelAction(string invokeId);
    }

    /// <summary>Documentation (print) of a DTM.</summary>
    public interface IDtmDocumentation
    {
        /// <summary>Returns the FDT documentation XML for the function named in the function-call XML.</summary>
        string GetDocumentation(string functionCall);
    }

    /// <summary>Which ActiveX user interface the frame opens for a DTM function.</summary>
    public interface IDtmActiveXInformation
    {
        string GetActiveXGuid(string functionCall);

        string GetActiveXProgId(string functionCall);
    }

    /// <summary>The channels of a DTM.</summary>
    public interface IDtmChannel
    {
        IFdtChannel[] GetChannels();
    }

    /// <summary>The ActiveX user interface of a DTM function, created and initialised by the frame.</summary>
    public interface IFdtActiveX
    {
        /// <summary>Binds the control to its DTM and to the function it was opened for.</summary>
        bool Init(IDtm dtm, string functionCall);

        bool Release();
    }
}
