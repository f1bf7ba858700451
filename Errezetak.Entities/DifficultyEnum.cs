namespace Errezetak.Shared.Models
{
    /// <summary>
    /// Recipe.Difficulty levels; 0 means none is set.
    /// </summary>
    public enum DifficultyEnum : byte
    {
        Low = 1,
        Medium = 2,
        High = 3
    }
}
