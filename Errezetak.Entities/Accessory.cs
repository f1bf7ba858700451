/*
 * Holds an accessory's integer id and three strings, with no logic.
 */
namespace Errezetak.Entities
{
    public class Accessory
    {
        public int IdAccessory { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Buy { get; set; }
    }
}
