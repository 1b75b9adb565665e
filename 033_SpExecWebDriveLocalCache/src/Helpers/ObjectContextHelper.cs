/*
 * Thin wrapper over saving a context and refreshing through its underlying ObjectContext; the
 * virtual methods let a subclass replace EFUpdateHelper's save and refresh steps.
 */
using SpExec.WebDrive.LocalCache.Model.SQLite;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;

namespace SpExec.WebDrive.LocalCache.Helpers {
    public class ObjectContextHelper {
        public virtual void SaveChanges(Entities ctx) {
            ctx.SaveChanges();
        }

        public virtual void Refresh(Entities ctx, RefreshMode refreshMode, object entity) {
            ((IObjectContextAdapter)ctx).ObjectContext.Refresh(refreshMode, entity);
        }
    }
}
