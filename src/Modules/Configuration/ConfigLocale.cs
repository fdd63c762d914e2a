/*
 * Wraps the application's user settings as static properties; each setter writes the value and
 * saves the settings at once, so every assignment is persisted. Some text settings turn empty
 * strings into null in both directions, and the version settings parse their stored strings on
 * read. The two feature checks split the stored feature list on spaces and compare each trimmed
 * token's SHA-1 hex digest to a fixed digest.
 */
using Basket2.Model;
using System;
using System.Linq;
using System.Text;

namespace Basket2.Modules.Configuration {
	static class ConfigLocale {
		public static string userPath {
			get {
				return Basket2.Properties.Settings.Default.UserPath;
			}
			set {
				Basket2.Properties.Settings.Default.UserPath = value;
				Basket2.Properties.Settings.Default.Save();
			}
		}
		public static string externalGet {
			get {
				return Basket2.Properties.Settings.Default.ExternalGet;
			}
			set {
				Basket2.Properties.Settings.Default.ExternalGet = value;
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static Version latestVersion {
			get {
				if (!String.IsNullOrEmpty(Basket2.Properties.Settings.Default.LatestVersion)) {
					// A stored value that Version cannot parse, such as a lone "2" with no minor
					// part, throws here rather than returning null.
					return new Version(Basket2.Properties.Settings.Default.LatestVersion);
				}
				return null;
			}
			set {
				// Null clears the stored setting, and the getter then returns null again.
				Basket2.Properties.Settings.Default.LatestVersion = (value == null) ? null : value.ToString();
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static string latestVersionMessage {
			get {
				if (!String.IsNullOrEmpty(Basket2.Properties.Settings.Default.UpdateMessage)) {
					return Basket2.Properties.Settings.Default.UpdateMessage;
				}
				return null;
			}
			set {
				Basket2.Properties.Settings.Default.UpdateMessage = (string.IsNullOrEmpty(value) ? null : value);
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static int informationVersion {
			get {
				if (!String.IsNullOrEmpty(Basket2.Properties.Settings.Default.InformationVersion)) {
					// int.Parse throws FormatException on non-numeric text, while an unset value
					// reads as 0.
					return int.Parse(Basket2.Properties.Settings.Default.InformationVersion);
				}
				return 0;
			}
			set {
				Basket2.Properties.Settings.Default.InformationVersion = value.ToString();
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static string information {
			get {
				if (!String.IsNullOrEmpty(Basket2.Properties.Settings.Default.Information)) {
					return Basket2.Properties.Settings.Default.Information;
				}
				return null;
			}
			set {
				Basket2.Properties.Settings.Default.Information = (string.IsNullOrEmpty(value) ? null : value);
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static string Features {
			get {
				return Basket2.Properties.Settings.Default.Features;
			}
			set {
				Basket2.Properties.Settings.Default.Features = value;
				Basket2.Properties.Settings.Default.Save();
			}
		}

		public static bool CanPatchMatch {
			get {
				System.Security.Cryptography.SHA1CryptoServiceProvider cryptoTransformSHA1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
				// Split(' ') yields empty tokens for repeated spaces, and the check is true if any
				// single token matches.
				return Features != null && Features.Split(' ').Count(e => {
					var hash2 = BitConverter.ToString(cryptoTransformSHA1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(e.Trim()))).Replace("-", "");
					return (hash2).Equals("CE81C0AE524D744D9D8A18616453D0C4FC3E1D39");
				}) > 0;
			}
		}

		public static bool CanEditMatch {
			get {
				System.Security.Cryptography.SHA1CryptoServiceProvider cryptoTransformSHA1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
				return Features != null && Features.Split(' ').Count(e => {
					var hash2 = BitConverter.ToString(cryptoTransformSHA1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(e.Trim()))).Replace("-", "");
					// BitConverter.ToString gives upper-case hex pairs joined by dashes, so the
					// dashes are removed and the expected digest is upper-cased before the ordinal
					// comparison.
					return (hash2).Equals("a6aeb752360dc2308545891d69dd65881c92a63c".ToUpper());
				}) > 0;
			}
		}
	}
}
