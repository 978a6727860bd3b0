/*
 * Binds the whole configuration once, in the constructor, into one AppSettingsFile and returns
 * that same instance on every GetSettings call.
 */
using Microsoft.Extensions.Configuration;
using Dalratro.Shared;

namespace Dalratro.Aanvullend.Helpers
{
    public class SettingsFile
    {
        private readonly IConfiguration _configuration;
        private readonly AppSettingsFile _settings;

        public SettingsFile(IConfiguration configuration)
        {
            _configuration = configuration;
            _settings = new AppSettingsFile();
            // Properties with non-public setters are filled as well.
            _configuration.Bind(_settings, c => c.BindNonPublicProperties = true);
        }

        public AppSettingsFile GetSettings()
        {
            return _settings;
        }
    }
}
