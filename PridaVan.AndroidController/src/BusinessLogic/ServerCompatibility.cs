/*
 * Accepts a server version only if the text is non-empty and parses to at least 2.0.8.0.
 */
using PridaVan.AndroidController.Abstractions;
using System;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class ServerCompatibility : IServerCompatibility
	{
		public ServerCompatibility()
		{
		}

		private readonly Version _minimumServerVersion = new Version("2.0.8.0");

		public bool CheckServerCompatibility(string versionText)
		{
			if (string.IsNullOrEmpty(versionText))
			{
				return false;
			}

			if (!Version.TryParse(versionText, out Version version) || version < _minimumServerVersion)
			{
				return false;
			}

			return true;
		}
	}
}
