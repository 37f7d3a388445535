// Stand-in for the FDT 1.2 / 1.2.1 interop interfaces (Jigfdt.Fdt100) that a frame application provides.
// This file: the interfaces the frame application implements and a DTM calls.
// Only the members that code of this repository calls or implements; the XML arguments follow the FDT schemas.

namespace Jigfdt.Fdt100
{
    /// <summary>The frame's container object, handed to a DTM in IDtm2.Environment2; the same object gives the
    /// DTM the frame's IFdtTopology, IDtmEvents and IDtmScanEvents.</summary>
    public interface IFdtContainer
    {
    }

    /// <summary>The project tree of the frame.</summary>
    public interface IFdtTopology
    {
        /// <summary>The system tags of the children filed under the channel path of the DTM with systemTag,
        /// or null where the frame knows no such DTM.</summary>
        string[] GetChildNodes(string systemTag, string channelPath);

        /// <summary>The system tags of the DTMs whose channels hold the DTM with systemTag (empty at the top
        /// of the tree), or null where the frame knows no such DTM.</summary>
        string[] GetParentNodes(string systemTag);

        /// <summary>The DTM with the system tag; the caller hands it back with ReleaseDtmForSystemTag.</summary>
        IDtm GetDtmForSystemTag(string systemTag);

        bool ReleaseDtmForSystemTag(string systemTag);
    }

    /// <summary>Notifications of a DTM to the frame.</summary>
    public interface IDtmEvents
    {
        void OnErrorMessage(string systemTag, string errorMessage);

        void OnProgress(string systemTag, string title, short percent, bool show);

        void OnInvokedFunctionFinished(string systemTag, string invokeId, bool success);

        void OnUploadFinished(string systemTag, string invokeId, bool success);

        void OnDownloadFinished(string systemTag, string invokeId, bool success);

        /// <summary>The DTM's functions changed; the frame asks IDtm.GetFunctions again.</summary>
        void OnFunctionChanged(string systemTag);

        /// <summary>The DTM's parameters changed; the frame saves the DTM.</summary>
        void OnParameterChanged(string systemTag);

        /// <summary>Asks the frame to print the DTM's documentation.</summary>
        void OnPrint(string systemTag, string documentReference);

        /// <summary>The topology-scan XML answering IFdtChannelSubTopology.ScanRequest.</summary>
        void OnScanResponse(string systemTag, string invokeId, string response);
    }

    /// <summary>FDT 1.2.1: the answer to IFdtChannelScan.ScanRequest.</summary>
    public interface IDtmScanEvents
    {
        void OnScanResponse(string systemTag, string invokeId, string response);
    }
}
