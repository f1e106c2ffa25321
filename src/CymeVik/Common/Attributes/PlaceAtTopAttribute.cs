/*
 * Marker attribute with no members, read by code elsewhere.
 */
using System;

namespace CymeVik.Common.Attributes
{
    public class PlaceAtTopAttribute : Attribute
    {
    }
}
