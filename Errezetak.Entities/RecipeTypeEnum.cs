namespace Errezetak.Shared.Models
{
    /// <summary>
    /// Recipe.Source of the extra source, the value sent as the ExtraSources header.
    /// </summary>
    public enum RecipeTypeEnum : byte
    {
        Source = 2
    }
}
