/*
 * Pairs an integer index with a string data entry.
 */
using System;


namespace Melremex.TTU.Data.IMC
{
  public interface IIMCDeviceIndex
  {
    int Index { get; }
    string Data { get; }
  }  
}
