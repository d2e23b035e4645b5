/*
 * Contract for opening named files as text readers, with a strict and a tentative variant.
 */
using System.IO;

namespace DRARITEC.Generic
{
  public interface IFileReader
  {
    TextReader OpenFile(string filename);
    TextReader TryOpenFile(string filename);
  }
}
