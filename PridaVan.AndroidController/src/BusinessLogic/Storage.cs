/*
 * Keeps the connection time as an integer in Xamarin.Essentials SecureStorage under a single key.
 * Read and write failures are logged and replaced by a default of 0 or a false result, so callers
 * never see an exception.
 */
using PridaVan.AndroidController.Abstractions;
using PridaVan.Common;
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace PridaVan.AndroidController.BusinessLogic
{
	internal class Storage : IStorage
	{
		private readonly ILogger _logger;

		private const string _connectionTimeKey = "connection_time";
		private const int _defaultValue = 0;

		public Storage(ILogger logger)
		{
			_logger = logger;
		}

		public async Task<int> GetConnectionTimeValue()
		{
			try
			{
				string value = await SecureStorage.GetAsync(_connectionTimeKey);
				// A missing key yields null, TryParse fails and 0 comes back; non-numeric text
				// also gives 0.
				return int.TryParse(value, out int result) ? result : _defaultValue;
			}
			catch (Exception e)
			{
				// App should work for devices which dosn't support secure storage
				// for old android OS version (probably issue with inner keystore and API < M) this warning can be ignored.
				_logger.Error("Possible that device doesn't support secure storage on device", e);
				return _defaultValue;
			}
		}

		public async Task<bool> SetConnectionTimeValue(int value)
		{
			try
			{
				// The value is stored as decimal text, which GetConnectionTimeValue parses back.
				await SecureStorage.SetAsync(_connectionTimeKey, value.ToString());
				return true;
			}
			catch (Exception e)
			{
				// App should work for devices which dosn't support secure storage
				// for old android OS version (probably issue with inner keystore and API < M) this warning can be ignored.
				_logger.Error("Possible that device doesn't support secure storage on device", e);
				return false;
			}
		}
	}
}
