/*
 * Reads and writes the single global settings row through the data context. GetAsync maps the row
 * to a response and falls back to a default response when no row exists. SaveAsync creates the row
 * on first save and otherwise overwrites it, stamping the time and the user.
 */
using Microsoft.EntityFrameworkCore;
using Obnonia.ApiConnector.Optimizely.Core.Data;
using Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Data;

namespace Obnonia.ApiConnector.Optimizely.Core.Features.GlobalSettings.Repository
{
	/// <summary>
	/// Provides data access for the global singleton <see cref="Entities.GlobalSettings"/> row.
	/// </summary>
	public class GlobalSettingsRepository : IGlobalSettingsRepository
	{
		private readonly IApiConnectorDataContext _context;

		/// <summary>
		/// Creates a new repository for the special global settings row.
		/// </summary>
		/// <param name="context">The API connector data context.</param>
		public GlobalSettingsRepository(IApiConnectorDataContext context)
		{
			_context = context;
		}

		/// <summary>
		/// Returns the configured global settings response for runtime features.
		/// </summary>
		/// <returns>The global settings response.</returns>
		public async Task<GlobalSettingsResponse> GetAsync()
		{
			// SingleOrDefaultAsync throws if the table holds more than one row, so this read
			// relies on at most one row existing.
			var settings = await _context.GlobalSettings
				.SingleOrDefaultAsync();

			if (settings == null)
			{
				// No saved row yet reads as all defaults, so request logging is off.
				return new GlobalSettingsResponse();
			}

			return new GlobalSettingsResponse
			{
				IsRequestLoggingEnabled = settings.IsRequestLoggingEnabled
			};
		}

		/// <summary>
		/// Updates the global singleton row with the specified settings.
		/// </summary>
		/// <param name="request">The settings to save.</param>
		/// <param name="modifiedBy">The admin user saving the settings.</param>
		public async Task SaveAsync(GlobalSettingsRequest request, string modifiedBy)
		{
			// When a row exists, the first one is updated in place rather than another being
			// added.
			var settings = await _context.GlobalSettings
				.FirstOrDefaultAsync();

			if (settings == null)
			{
				// Create the single global settings row on first save.
				settings = new Entities.GlobalSettings();
				_context.GlobalSettings.Add(settings);
			}

			settings.IsRequestLoggingEnabled = request.IsRequestLoggingEnabled;
			settings.Modified = DateTime.UtcNow;
			settings.ModifiedBy = modifiedBy;

			await _context.SaveChangesAsync();
		}
	}
}
