// Stand-in for the FDT 1.2 / 1.2.1 interop interfaces (Jigfdt.Fdt100) that a frame application provides.
// This file: the interfaces a DTM's channel implements (called by the frame and by child DTMs) and the
// callback a child DTM hands to its parent channel.
// Only the members that code of this repository calls or implements; the XML arguments follow the FDT schemas.

namespace Jigfdt.Fdt100
{
    /// <summary>A channel of a DTM.</summary>
    public interface IFdtChannel
    {
        /// <summary>The path under which the frame files the channel's children.</summary>
        string GetChannelPath();

        bool SetChannelParameters(string parameterPath, string protocolId, string xmlDocument);
    }

    /// <summary>Communication of a child DTM through its parent channel (FDT communication XML frames).</summary>
    public interface IFdtCommunication
    {
        /// <summary>Returns the XML list of the protocols the channel carries.</summary>
        string GetSupportedProtocols();

        /// <summary>Opens a connection; answered through callback.OnConnectResponse under the same invoke id.</summary>
        bool ConnectRequest(IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame);

        /// <summary>Sends one transaction; answered through IFdtCommunicationEvents.OnTransactionResponse.</summary>
        bool TransactionRequest(string invokeId, string fieldbusFrame);

        /// <summary>Closes a connection; answered through IFdtCommunicationEvents.OnDisconnectResponse.</summary>
        bool DisconnectRequest(string invokeId, string fieldbusFrame);

        /// <summary>Drops the connection named in the abort frame at once.</summary>
        void AbortRequest(string fieldbusFrame);
    }

    /// <summary>The answers of a parent channel to a child DTM.</summary>
    public interface IFdtCommunicationEvents
    {
        void OnConnectResponse(string invokeId, string response);

        void OnTransactionResponse(string invokeId, string response);

        void OnDisconnectResponse(string invokeId, string response);

        /// <summary>The parent dropped the connection with this communication reference.</summary>
        void OnAbort(string communicationReference);
    }

    /// <summary>The children of a channel, as the frame adds and removes them.</summary>
    public interface IFdtChannelSubTopology
    {
        bool ValidateAddChild(string childSystemTag);

        bool OnAddChild(string childSystemTag);

        bool OnRemoveChild(string childSystemTag);

        /// <summary>Scans the bus below the channel; answered through IDtmEvents.OnScanResponse.</summary>
        bool ScanRequest(string invokeId);
    }

    /// <summary>FDT 1.2.1 extension of IFdtChannelSubTopology.</summary>
    public interface IFdtChannelSubTopology2
    {
        /// <summary>Sets the bus addresses of the children listed in the device-list XML; returns the list
        /// as applied.</summary>
        string SetChildrenAdresses(string deviceList);
    }

    /// <summary>FDT 1.2.1 bus scan of a channel.</summary>
    public interface IFdtChannelScan
    {
        /// <summary>Scans the bus below the channel; answered through IDtmScanEvents.OnScanResponse.</summary>
        bool ScanRequest(string invokeId, string request);

        bool CancelAction(string invokeId);
    }
}
