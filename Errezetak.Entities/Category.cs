namespace Errezetak.Entities
{
    /// <summary>
    /// A recipe category; IdGroup places it in a main-page section, and recipes name it in
    /// Recipe.Categories.
    /// </summary>
    public class Category
    {
        public byte IdGroup { get; set; }
        public int IdCategory { get; set; }
        public string Name { get; set; }
        public string Image { get; set; }
        public string Number { get; set; }
        public int Order { get; set; }
    }
}
