/*
 * Wraps one sqlite-net async connection to a local SQLite file and offers per-table read, insert,
 * update and delete calls for permit records, their photos, people present, work done, isolation
 * equipment and user screen-engagement timings. The constructor that takes a path opens the
 * connection and creates the thirteen tables, blocking on each create in turn. Every method shares
 * that single connection field, and most hand back the library's Task unawaited so the caller
 * decides when to wait. Per-request lookups filter on a RequestID column. DeleteAllLocalDataAsync
 * clears the permit-related tables in one awaited sequence.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MIMENIX.ModelClass;
using SQLite;
using MIMENIX_Web.Model;
using MIMENIX_Web.Models;

namespace MIMENIX.Database
{
    public class FenrarioDatabase

    {
        /// <summary>
        /// The one connection every method below uses; it stays null when the parameterless
        /// constructor is used.
        /// </summary>
        readonly SQLiteAsyncConnection database;
        public FenrarioDatabase(String dbPath)
        {
            try
            {
                // Passing true makes sqlite-net store DateTime-typed properties as ticks; values
                // passed in as strings, like the end times written below, are stored as the text
                // given.
                database = new SQLiteAsyncConnection(dbPath, true);
                // CreateTableAsync creates each table if it is absent and adds columns the model
                // has gained; Wait blocks the constructor until each create finishes, so the
                // tables are set up before the first query is sent.
                database.CreateTableAsync<UserEnagmentTimeTable>().Wait();
                database.CreateTableAsync<PermitTypesTable>().Wait();
                database.CreateTableAsync<HUBLockEmployeeModel>().Wait();
                database.CreateTableAsync<LoginModelClass>().Wait();
                database.CreateTableAsync<MIMENIX_Web.Models.MaterialLiftingPhotosModel>().Wait();
                database.CreateTableAsync<PersonPresentModel>().Wait();
                database.CreateTableAsync<TBTModel>().Wait();
                database.CreateTableAsync<MIMENIX_Web.Models.TBTPhotosModel>().Wait();
                database.CreateTableAsync<WorkDoneModel>().Wait();
                database.CreateTableAsync<IsolationEquipmentModel>().Wait();
                database.CreateTableAsync<HUBPhotosModel>().Wait();
                database.CreateTableAsync<LOTOPhotosModel>().Wait();
                database.CreateTableAsync<PermitHistory>().Wait();

            }
            catch (Exception e)
            {

            }
        }

        /// <summary>
        /// Leaves the connection null, so the query methods below can only be used on an instance
        /// built with a database path.
        /// </summary>
        public FenrarioDatabase()
        {

        }

        /// <summary>
        /// Table&lt;T&gt;().ToListAsync loads every row of the table into memory; an empty table
        /// gives an empty list, not null.
        /// </summary>
        public Task<List<UserEnagmentTimeTable>> GetUserEnagmentTimeTableItemsAsync()
        {
            return database.Table<UserEnagmentTimeTable>().ToListAsync();
        }
        /// <summary>
        /// Stamps EndTime with the current local time, formatted by DateTime.ToString so its layout
        /// follows the device culture, on every row whose userIndexing matches; a value that
        /// matches no row changes nothing.
        /// </summary>
        public Task<List<UserEnagmentTimeTable>> UpdateUserEnagmentEndTime(int userIndexing)
        {
            System.Console.WriteLine(" ---------- UserIndexing : " + userIndexing.ToString() + "---------- DateTime.Now = " + DateTime.Now.ToString());

            // The ? placeholders are bound in order: the time text first, then userIndexing.
            var updateSQL = "UPDATE UserEnagmentTimeTable SET " +
                "EndTime = ? " +
                "WHERE userIndexing = ?";
            database.ExecuteAsync(updateSQL, DateTime.Now.ToString(), userIndexing);


            return database.QueryAsync<UserEnagmentTimeTable>("UPDATE UserEnagmentTimeTable SET EndTime = ? WHERE userIndexing = ?", System.DateTime.Now.ToString(), userIndexing);
        }
        /// <summary>
        /// The query has no WHERE clause, so it returns every row, the same as the Table-based
        /// readers.
        /// </summary>
        public Task<List<UserEnagmentTimeTable>> GetUserEnagmentTimeTableItemsNotDoneAsyncAll()
        {
            return database.QueryAsync<UserEnagmentTimeTable>("SELECT * FROM UserEnagmentTimeTable");
        }
        public Task<List<UserEnagmentTimeTable>> GetUserEngamentTimeItemAsync()
        {
            return database.Table<UserEnagmentTimeTable>().ToListAsync();
        }
        /// <summary>
        /// InsertAsync adds the row and returns the count inserted; if the model's key is
        /// auto-increment, sqlite-net writes the new key back into item.
        /// </summary>
        public Task<int> SaveUserEngamentTimeItemAsync(UserEnagmentTimeTable item)
        {
            return database.InsertAsync(item);
        }
        /// <summary>
        /// DeleteAsync removes the row with item's primary key and returns the number of rows
        /// removed, 0 when no row has that key.
        /// </summary>
        public Task<int> DeleteUserEngamentTimeItemAsync(UserEnagmentTimeTable item)
        {
            return database.DeleteAsync(item);
        }
        /*------------------------------Engagement New Code------------*/
        public Task<List<UserEnagmentTimeTable>> getAllUserEngagement()
        {
            return database.Table<UserEnagmentTimeTable>().ToListAsync();
        }
        public Task<List<UserEnagmentTimeTable>> getAllUserScreenEngagement(String ScreenName)
        {
            // The screen name is bound as a parameter; a null name becomes ScreenName = NULL,
            // which matches no row in SQL, so the list comes back empty.
            String query = "SELECT * FROM UserEnagmentTimeTable where ScreenName = ?";
            return database.QueryAsync<UserEnagmentTimeTable>(query, ScreenName);
        }

        public Task<int> SaveItemAsyncUserEngament(UserEnagmentTimeTable item)
        {

            return database.InsertAsync(item);
        }
        public int updateUserEngagement(UserEnagmentTimeTable entry)
        {
            try
            {
                // EndDateTime uses a fixed, sortable year-first layout, unlike the
                // culture-dependent EndTime text above. A null entry throws here, is caught, and
                // the method returns 0.
                entry.EndDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                this.database.UpdateAsync(entry);

            }
            catch (Exception e)
            {
                return 0;

            }

            return 1;


        }


        /// <summary>
        /// Empties the whole engagement table in one statement; the task yields the number of rows
        /// deleted, 0 if the table was already empty.
        /// </summary>
        public Task<int> DeleteUserEngagement()
        {
            String query = "DELETE FROM UserEnagmentTimeTable";
            return database.ExecuteAsync(query);
        }
        /*UserEnagmentTimeTable*/


        public Task<List<UserEnagmentTimeTable>> GetPeopleAsync()
        {
            return database.Table<UserEnagmentTimeTable>().ToListAsync();
        }
        public Task<int> SavePersonAsync(UserEnagmentTimeTable userEnagmentTimeTable)
        {
            return database.InsertAsync(userEnagmentTimeTable);
        }
        public Task<int> DeletePersonAsync(UserEnagmentTimeTable userEnagmentTimeTable)
        {
            return database.DeleteAsync(userEnagmentTimeTable);
        }
        /// <summary>
        /// UpdateAsync rewrites every column of the row matching the object's primary key and
        /// returns 1, or 0 when no such row exists.
        /// </summary>
        public Task<int> UpdatePersonAsync(UserEnagmentTimeTable userEnagmentTimeTable)
        {
            return database.UpdateAsync(userEnagmentTimeTable);
        }



        /*------------------------------PermitTypesTable------------*/
         public Task<List<PermitTypesTable>> GetPermitTypeAsync()
        {
            return database.Table<PermitTypesTable>().ToListAsync();
        }

        public Task<List<PermitHistory>> GetPermitHistoryAsync()
        {
            return database.Table<PermitHistory>().ToListAsync();
        }

        /// <summary>
        /// RequestID is an int, so it is formatted straight into the SQL text: for 42 the query
        /// ends in WHERE RequestID = 42. The result may hold several rows or none, and the other
        /// per-request readers below follow the same pattern.
        /// </summary>
        public Task<List<PermitTypesTable>> GetSinglePermitTypeAsync(int RequestID)
        {
           
            return database.QueryAsync<PermitTypesTable>("SELECT * FROM PermitTypesTable WHERE RequestID = " + RequestID);
        }

        public Task<int> SavePermitTypeAsync(PermitTypesTable permit)
        {
            return database.InsertAsync(permit);
        }

        /// <summary>
        /// For permit history, this class offers only a full read and an insert.
        /// </summary>
        public Task<int> SavePermitHistoryAsync(PermitHistory permit)
        {
            return database.InsertAsync(permit);
        }

        public Task<int> DeletePermitTypeAsync(PermitTypesTable permit)
        {
            return database.DeleteAsync(permit);
        }

        public Task<int> UpdatePermitTypeAsync(PermitTypesTable permit)
        {
            return database.UpdateAsync(permit);
        }

        /*------------------------------TBTModel------------*/
        public Task<List<TBTModel>> GetTBTTypeAsync()
        {
            return database.Table<TBTModel>().ToListAsync();
        }

        public Task<List<TBTModel>> GetSingleTBTTypeAsync(int RequestID)
        {
            return database.QueryAsync<TBTModel>("SELECT * FROM TBTModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveTBTTypeAsync(TBTModel tBTModel)
        {
            return database.InsertAsync(tBTModel);
        }

        public Task<int> DeleteTBTTypeAsync(TBTModel tBTModel)
        {
            return database.DeleteAsync(tBTModel);
        }

        public Task<int> UpdateTBTTypeAsync(TBTModel tBTModel)
        {
            return database.UpdateAsync(tBTModel);
        }

        /*------------------------------WorkDoneModel------------*/
        public Task<List<WorkDoneModel>> GetDetailsWorkDoneTypeAsync()
        {
            return database.Table<WorkDoneModel>().ToListAsync();
        }

        public Task<List<WorkDoneModel>> GetSingleDetailsWorkDoneTypeAsync(int RequestID)
        {
            return database.QueryAsync<WorkDoneModel>("SELECT * FROM WorkDoneModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveDetailsWorkDoneTypeAsync(WorkDoneModel work)
        {
            return database.InsertAsync(work);
        }

        public Task<int> DeleteDetailsWorkDoneTypeAsync(WorkDoneModel work)
        {
            return database.DeleteAsync(work);
        }

        public Task<int> UpdateDetailsWorkDoneTypeAsync(WorkDoneModel work)
        {
            return database.UpdateAsync(work);
        }

        /*------------------------------PersonPresentModel------------*/
        public Task<List<PersonPresentModel>> GetPersonPresentTypeAsync()
        {
            return database.Table<PersonPresentModel>().ToListAsync();
        }

        public Task<List<PersonPresentModel>> GetSinglePersonPresentTypeAsync(int RequestID)
        {
            return database.QueryAsync<PersonPresentModel>("SELECT * FROM PersonPresentModel WHERE RequestID = " + RequestID);
        }

        /// <summary>
        /// Chooses update or insert from PersonPresentIndexing. A fresh model with index 0, or any
        /// negative index, is inserted as a new row. A positive index such as 7 goes to
        /// UpdateAsync, which matches on the primary key; if no stored row has that key, nothing is
        /// changed, 0 is returned and no insert happens.
        /// </summary>
        public Task<int> SavePersonPresentTypeAsync(PersonPresentModel work)
        {
            if(work.PersonPresentIndexing > 0)
            {
                return database.UpdateAsync(work);
            }
            else
            {
                return database.InsertAsync(work);
            }
           
        }

        public Task<int> DeletePersonPresentTypeAsync(PersonPresentModel work)
        {
            return database.DeleteAsync(work);
        }

        public Task<int> UpdatePersonPresentTypeAsync(PersonPresentModel work)
        {
            return database.UpdateAsync(work);
        }

        /*------------------------------TBTPhotosModel------------*/
        public Task<List<MIMENIX_Web.Models.TBTPhotosModel>> GetTBTPhotoTypeAsync()
        {
            return database.Table<MIMENIX_Web.Models.TBTPhotosModel>().ToListAsync();
        }

        public Task<List<MIMENIX_Web.Models.TBTPhotosModel>> GetSingleTBTPhotoTypeAsync(int RequestID)
        {
            return database.QueryAsync<MIMENIX_Web.Models.TBTPhotosModel>("SELECT * FROM TBTPhotosModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveTBTPhotoTypeAsync(MIMENIX_Web.Models.TBTPhotosModel tBTPhotos)
        {
            return database.InsertAsync(tBTPhotos);
        }

        public Task<int> DeleteTBTPhotoTypeAsync(MIMENIX_Web.Models.TBTPhotosModel tBTPhotos)
        {
            return database.DeleteAsync(tBTPhotos);
        }

        public Task<int> UpdateTBTPhotoTypeAsync(MIMENIX_Web.Models.TBTPhotosModel tBTPhotos)
        {
            return database.UpdateAsync(tBTPhotos);
        }

        /*------------------------------MaterialLiftingPhotosModel------------*/
        public Task<List<MIMENIX_Web.Models.MaterialLiftingPhotosModel>> GetMaterialLiftingPhotosTypeAsync()
        {
            return database.Table<MIMENIX_Web.Models.MaterialLiftingPhotosModel>().ToListAsync();
        }

        public Task<List<MIMENIX_Web.Models.MaterialLiftingPhotosModel>> GetSingleMaterialLiftingPhotosTypeAsync(int RequestID)
        {
            return database.QueryAsync<MIMENIX_Web.Models.MaterialLiftingPhotosModel>("SELECT * FROM MaterialLiftingPhotosModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveMaterialLiftingPhotosTypeAsync(MIMENIX_Web.Models.MaterialLiftingPhotosModel material)
        {
            return database.InsertAsync(material);
        }

        public Task<int> DeleteMaterialLiftingPhotosTypeAsync(MIMENIX_Web.Models.MaterialLiftingPhotosModel material)
        {
            return database.DeleteAsync(material);
        }

        public Task<int> UpdateMaterialLiftingPhotosTypeAsync(MIMENIX_Web.Models.MaterialLiftingPhotosModel material)
        {
            return database.UpdateAsync(material);
        }

        /*------------------------------HUBLockEmployeeModel------------*/
        public Task<List<HUBLockEmployeeModel>> GetHubLockEmployeeTypeAsync()
        {
            return database.Table<HUBLockEmployeeModel>().ToListAsync();
        }

        public Task<List<HUBLockEmployeeModel>> GetSingleHubLockEmployeeTypeAsync(int RequestID)
        {
            return database.QueryAsync<HUBLockEmployeeModel>("SELECT * FROM HUBLockEmployeeModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveHubLockEmployeeTypeAsync(HUBLockEmployeeModel hUBLock)
        {
            return database.InsertAsync(hUBLock);
        }

        public Task<int> DeleteHubLockEmployeeTypeAsync(HUBLockEmployeeModel hUBLock)
        {
            return database.DeleteAsync(hUBLock);
        }

        public Task<int> UpdateHubLockEmployeeTypeAsync(HUBLockEmployeeModel hUBLock)
        {
            return database.UpdateAsync(hUBLock);
        }

        /*------------------------------IsolationEquipmentModel------------*/
        public Task<List<IsolationEquipmentModel>> GetIsolationTypeAsync()
        {
            return database.Table<IsolationEquipmentModel>().ToListAsync();
        }

        public Task<List<IsolationEquipmentModel>> GetSingleIsolationTypeAsync(int RequestID)
        {
            return database.QueryAsync<IsolationEquipmentModel>("SELECT * FROM IsolationEquipmentModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveIsolationAsync(IsolationEquipmentModel isolation)
        {
            return database.InsertAsync(isolation);
        }

        public Task<int> DeleteIsolationAsync(IsolationEquipmentModel isolation)
        {
            return database.DeleteAsync(isolation);
        }

        public Task<int> UpdateIsolationTypeAsync(IsolationEquipmentModel isolation)
        {
            return database.UpdateAsync(isolation);
        }

        /*------------------------------HUBPhotosModel------------*/
        public Task<List<HUBPhotosModel>> GetHUBPhotoTypeAsync()
        {
            return database.Table<HUBPhotosModel>().ToListAsync();
        }

        public Task<List<HUBPhotosModel>> GetSingleHUBPhotoTypeAsync(int RequestID)
        {
            return database.QueryAsync<HUBPhotosModel>("SELECT * FROM HUBPhotosModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveHUBPhotoTypeAsync(HUBPhotosModel hUBPhotosModel)
        {
            return database.InsertAsync(hUBPhotosModel);
        }

        public Task<int> DeleteHUBPhotoTypeAsync(HUBPhotosModel hUBPhotosModel)
        {
            return database.DeleteAsync(hUBPhotosModel);
        }

        public Task<int> UpdateHUBPhotoTypeAsync(HUBPhotosModel hUBPhotosModel)
        {
            return database.UpdateAsync(hUBPhotosModel);
        }

        /*------------------------------LOTOPhotosModel------------*/
        public Task<List<LOTOPhotosModel>> GetLOTOPhotoTypeAsync()
        {
            return database.Table<LOTOPhotosModel>().ToListAsync();
        }

        public Task<List<LOTOPhotosModel>> GetSingleLOTOPhotoTypeAsync(int RequestID)
        {
            return database.QueryAsync<LOTOPhotosModel>("SELECT * FROM LOTOPhotosModel WHERE RequestID = " + RequestID);
        }

        public Task<int> SaveLOTOPhotoTypeAsync(LOTOPhotosModel lOTOPhotosModel)
        {
            return database.InsertAsync(lOTOPhotosModel);
        }

        public Task<int> DeleteLOTOPhotoTypeAsync(LOTOPhotosModel lOTOPhotosModel)
        {
            return database.DeleteAsync(lOTOPhotosModel);
        }

        public Task<int> UpdateLOTOPhotoTypeAsync(LOTOPhotosModel lOTOPhotosModel)
        {
            return database.UpdateAsync(lOTOPhotosModel);
        }
        /// <summary>
        /// Clears the permit-related tables one statement at a time, awaiting each before the next;
        /// the engagement, login and isolation equipment tables created in the constructor keep
        /// their rows. The statements run separately, so if one throws, the tables before it are
        /// already empty and the ones after it are untouched.
        /// </summary>
        public async Task DeleteAllLocalDataAsync()
        {
            // QueryAsync is used here only to run the DELETE; no rows come back, so the int list
            // results are discarded.
            await database.QueryAsync<int>("DELETE FROM PermitTypesTable");
            await database.QueryAsync<int>("DELETE FROM HUBLockEmployeeModel");
            await database.QueryAsync<int>("DELETE FROM MaterialLiftingPhotosModel");
            await database.QueryAsync<int>("DELETE FROM PersonPresentModel");
            await database.QueryAsync<int>("DELETE FROM TBTModel");
            await database.QueryAsync<int>("DELETE FROM TBTPhotosModel");
            await database.QueryAsync<int>("DELETE FROM WorkDoneModel");
            await database.QueryAsync<int>("DELETE FROM LOTOPhotosModel");
            await database.QueryAsync<int>("DELETE FROM HUBPhotosModel");
            await database.QueryAsync<int>("DELETE FROM PermitHistoryTable");
        }
    }
}
