/*
 * Returns the configured service base URL; subclasses may override it.
 */
using MideFen.DataAccess.Object;

namespace MideFen.Intergration
{
    public class BaseAPI
    {
        public virtual string ConstructApiUrl()
        {
            return Configurator.SEICAPI;
        }

    }
}
