namespace Zennenex.Reporting.Base.Model
{
    /// <summary>
    /// Base of the model classes that hold lists of entities.
    /// </summary>
    public class EntitySetBase
    {
    }
}
