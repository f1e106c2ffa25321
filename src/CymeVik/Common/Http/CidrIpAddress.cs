/*
 * Parses a dotted IPv4 string with an optional /suffix once, in the constructor. It keeps the
 * original text, the parsed address, the suffix and a Valid flag. Other addresses are then checked
 * against that network by masking both with the same mask.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Http
{
	/// <summary>
	/// Represents an optional IPv4 network address with a CIDR bit suffix (e.g. 192.168.0.0/24)
	/// </summary>
	public class CidrIpAddress
	{
		private const int IpAddressBitCount = 32;

		private readonly IPAddress _ipAddress;
		private readonly int? _cidr;

		public IPAddress IpAddress => _ipAddress;
		public string IpAddressString => _ipAddress?.ToString();
		public string OriginalIpAddressString { get; }
		public int? Cidr => _cidr;
		public bool Valid { get; }

		public CidrIpAddress( string originalIpAddress ) {
			OriginalIpAddressString = originalIpAddress;
			Valid = TryParseIPv4Address( originalIpAddress, out _ipAddress, out _cidr );
		}

		/// <summary>
		/// Checks if an IP address is in the current network address
		/// </summary>
		/// <param name="ipAddressToCheck"> The IP address to check </param>
		public bool IsIpAddressInRange( IPAddress ipAddressToCheck ) {
			// Both addresses and the mask are compared as raw bytes in machine order, so the mask
			// is converted with HostToNetworkOrder to line up with them. For /24 the shift is 8,
			// so only the first three octets are compared; with no suffix the shift is 0 and the
			// whole address must match.
			int rangeAddress = BitConverter.ToInt32( _ipAddress.GetAddressBytes(), 0 );
			int ipaddress = BitConverter.ToInt32( ipAddressToCheck.GetAddressBytes(), 0 );
			int cidrnetmask = IPAddress.HostToNetworkOrder( BitUtils.IntWithAllBitsSetToOne << ( IpAddressBitCount - ( _cidr ?? IpAddressBitCount ) ) );
			return ( rangeAddress & cidrnetmask ) == ( ipaddress & cidrnetmask );
		}

		internal static bool TryParseIPv4Address( string ipAddressString, out IPAddress ipAddress, out int? cidr ) {
			ipAddress = null;
			cidr = null;
			if( string.IsNullOrEmpty( ipAddressString ) ) {
				return false;
			}

			var ipAddressParts = ipAddressString.Trim().Split( new[] { '.' } ).ToList();
			if( ipAddressParts.Count != 4 ) {
				return false;
			}

			var fourthOctet = ipAddressParts[3];
			var cidrDelimiterIndex = fourthOctet.IndexOf( '/' );
			if( cidrDelimiterIndex != -1 ) {
				ipAddressParts[3] = fourthOctet.Substring( 0, cidrDelimiterIndex );
				// A suffix that is not numeric or lies outside 1 to 32 rejects the whole string.
				if( !int.TryParse( fourthOctet.Substring( cidrDelimiterIndex + 1 ), out int cidrInt )
				    || cidrInt < 1 || cidrInt > IpAddressBitCount ) {
					return false;
				}

				cidr = cidrInt;
			}

			var bytes = new byte[4];
			for( int i = 0; i < 4; i++ ) {
				// Any octet above 255 or not numeric fails here, which leaves ipAddress null even
				// though cidr may already hold the parsed suffix.
				if( !byte.TryParse( ipAddressParts[i], out byte octetByte ) ) {
					return false;
				}

				bytes[i] = octetByte;
			}

			ipAddress = new IPAddress( bytes );
			return true;
		}
	}
}
