/*
 * A PfdcpWriter backed by its own MemoryStream, whose accumulated bytes WriteTo copies into
 * another stream.
 */
using System.IO;


namespace PfdcpLib
{
  public class PfdcpMemoryWriter : PfdcpWriter 
  {
    public PfdcpMemoryWriter() : base(new MemoryStream()) { }

    public void WriteTo(Stream stream)
    {
      var mstream = this.BaseStream as MemoryStream;
      mstream.WriteTo(stream);
    }
  }
}
