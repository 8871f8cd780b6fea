/*
 * Holds the two version strings and executable name read as JSON from CheckVersion.txt.
 */
namespace PizzaAppUpdate
{
    public class UpdateInfo
    {
        public string CurrentVersion { get; set; }
        public string NewVersion { get; set; }
        public string ProccessName { get; set; }
    }
}
