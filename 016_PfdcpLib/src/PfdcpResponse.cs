using System;
using System.Net;
using System.Collections.Generic;

namespace PfdcpLib
{
  public class PfdcpResponse
  {
    public PfdcpRequest Request { get; private set; }
    public IList<PfdcpResponseFrame> Responses { get; private set; }
    public uint RetriesSent { get; set; }

    public PfdcpResponse(PfdcpRequest request)
    {
      this.Request = request;
      Responses = new List<PfdcpResponseFrame>();
      RetriesSent = 0;
    }

    /// <summary>
    /// Gives the first response received, or null when none has arrived.
    /// </summary>
    public PfdcpResponseFrame Response
    {
      get
      {
        if (Responses.Count > 0)
        {
          return Responses[0];
        }
        else
        {
          return null;
        }
      }
    }

    public void AddResponse(IPEndPoint localEndPoint, IPEndPoint remoteEndPoint, PfdcpFrame pfdcpFrame, TimeSpan? responseDelay = null, DateTime? requestTimestamp = null)
    {
      var response = new PfdcpResponseFrame(localEndPoint, remoteEndPoint, pfdcpFrame);
      // Missing timestamps and delays are stored as the MinValue sentinels, not null.
      response.RequestTimeStamp = requestTimestamp ?? DateTime.MinValue;
      response.ResponseDelay = responseDelay ?? TimeSpan.MinValue;
      AddResponse(response);
    }

    public void AddResponses(IEnumerable<PfdcpResponseFrame> responses)
    {
      foreach (var response in responses)
      {
        AddResponse(response);
      }
    }

    /// <summary>
    /// This method checks if the 'response' is duplicate, e.g. if a response was reveiced in response to a UDP broadcast request which 
    /// is recieved by the servers multiple times over multiple ethernet interfaces (multiple UDP datagrams).
    /// See http://stackoverflow.com/questions/3315976/endpoints-for-ip-broadcast-udp-packet to understand why this can happen.
    /// If the response is not a duplicate it is added to the list of responses.
    /// The duplicity of a response is detected by comparing the remote end point and the frame.
    /// </summary>
    /// <param name="response"></param>
    public void AddResponse(PfdcpResponseFrame response)
    {
      // check for duplicates
      foreach (var responseInList in Responses)
      {
        // A reply counts as a duplicate only when both the sender's end point and the frame match;
        // the same frame from another end point is kept.
        if (responseInList.RemoteEndPoint.Equals(response.RemoteEndPoint) &&
            responseInList.PfdcpFrame.Equals(response.PfdcpFrame))
        {
          // found a duplicate!
          return;
        }
      }
      Responses.Add(response);
    }

    /// <summary>
    /// Accepts a null response and treats it as empty.
    /// </summary>
    public static bool IsEmpty(PfdcpResponse response)
    {
      return response == null || response.Responses.Count == 0;
    }
  }
}
