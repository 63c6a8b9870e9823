namespace Zennenex.Reporting.Base.Model
{
    /// <summary>
    /// Base of every model class that a report returns.
    /// </summary>
    public class EntityBase
    {
    }
}
