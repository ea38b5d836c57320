/*
 * Holds a username and a password string constant, both visible only within this assembly.
 */
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;

namespace Melremex.TTU.Validator
{
  internal static class HelpValidatorConstants
  {
      public const string USERNAME = "<USERNAME>";
      public const string PASSWORD = "<PASSWORD>";
  }
}
