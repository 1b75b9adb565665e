/*
 * Saves an Entity Framework context for the SQLite local cache and turns save failures into this
 * module's own exceptions. Saving and refreshing both go through ObjectContextHelper, so a
 * substituted helper changes both steps. Concurrency conflicts are retried after refreshing the
 * cache items with client values winning; a constraint violation becomes
 * CacheItemAlreadyExistsException, and any other failure becomes LocalCacheRepositoryException.
 */
using System.Data.SQLite;
using System.Data;
using SpExec.WebDrive.LocalCache.Exceptions;
using Zentevik.GALNENIA.SpeechExec.Core;
using Zentevik.GALNENIA.SpeechExec;
using SpExec.WebDrive.LocalCache.Model.SQLite;


namespace SpExec.WebDrive.LocalCache.Helpers {

    public class EFUpdateHelper {

        /// <summary>
        /// SQLite result code for a constraint violation, such as a duplicate primary key.
        /// </summary>
        private const int SQLITE_CONSTRAINT = 19;

        private  ObjectContextHelper _ObjectContextHelper = ObjectFactory.GetInstance<ObjectContextHelper>();

        public virtual void SaveChangesOfContext(Entities ctx, int retryCount = 5) {

            // DbUpdateConcurrencyException derives from DbUpdateException, so its clause must stay
            // first or conflicts would never be retried.
            try {
                _ObjectContextHelper.SaveChanges(ctx);
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateConcurrencyException e) {

                // With the default of 5, the save is tried at most six times: the first attempt
                // plus five retries, each recursing with one less.
                if (retryCount > 0) {
                    _ObjectContextHelper.Refresh(ctx,System.Data.Entity.Core.Objects.RefreshMode.ClientWins,ctx.CacheItems);
                    SaveChangesOfContext(ctx, retryCount-1);
                }
                else {
                    throw new LocalCacheRepositoryException("DbUpdateConcurrencyException occured when updating local cache database!", e);
                }
            }
            catch (System.Data.Entity.Infrastructure.DbUpdateException e) {

                if (e.InnerException is System.Data.Entity.Core.UpdateException) {
                    var updateException = e.InnerException as System.Data.Entity.Core.UpdateException;
                    
                    if (updateException.InnerException is SQLiteException) {
                        var sqliteException = updateException.InnerException as SQLiteException;

                        // An exception thrown inside a catch clause is not caught by the sibling
                        // clauses below, so this one reaches the caller as is and is not rewrapped
                        // by the general clause.
                        if (sqliteException.ErrorCode == SQLITE_CONSTRAINT) {
                            throw new CacheItemAlreadyExistsException("Cache item with the same key already exists in local cache database!", e.InnerException);
                        }
                        else {
                            throw new LocalCacheRepositoryException("UpdateException occured when updating local cache database!", e);
                        }
                    }
                    else {
                        throw new LocalCacheRepositoryException("UpdateException occured when updating local cache database!", e);
                    }
                }
                else {
                    throw new LocalCacheRepositoryException("UpdateException occured when updating local cache database!", e);
                }
            }
            catch (System.Exception ex) {
                throw new LocalCacheRepositoryException("Exception occured when updating local cache database!", ex);
            }
        }
    }
}
