/*
 * Keeps a flag saying whether extra recipes are enabled, stored under the key "ExtraRecipes". The
 * flag is read from storage lazily on first access, and any non-empty stored value counts as
 * enabled. Enabling sets the flag in memory first, then writes storage.
 */
using System;

namespace Errezetak.Business
{
	public class Functionallity : IFunctionallity
	{
		private IStorageService _storage;

		private bool? _IncludedExtraRecipes;

		public Functionallity(IStorageService storage)
		{
			_storage = storage;
		}

		public bool IncludedExtraRecipes
		{
			get
			{
				if (!_IncludedExtraRecipes.HasValue)
				{
					Load();
				}

				return _IncludedExtraRecipes.Value;
			}
			private set
			{
				_IncludedExtraRecipes = value;
			}
		}

		private void Load()
		{
			string key = _storage.ReadFile<string>("ExtraRecipes");
			this.IncludedExtraRecipes = !string.IsNullOrEmpty(key);
		}

		public async void SetExtraRecipes()
		{
			this.IncludedExtraRecipes = true;
			await _storage.WriteFileAsync<string>("ExtraRecipes", "2");
		}
	}
}
