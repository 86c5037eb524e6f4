/*
 * Exposes focuser drivers over HTTP through ASP.NET Web API attribute routes, each action turning
 * one URL into a call on a focuser held in the shared FocuserStorage. Most per-device actions
 * rebuild the storage key from the driver GUID and instance number in the route. They look that
 * key up in FocuserStorage.FocuserInstances and read, set or invoke one member of the entry's
 * Focuser. Other actions add, delete and choose the default instance, and every failure goes
 * through ExceptionThrower, so the client receives a 500 response carrying the serialized
 * exception. Each controller construction resets the shared LastCallTimer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;
using CrossCOM.Device;
using CrossCOM.Focuser;
using static CrossCOM.FocuserServer.Logging;

namespace CrossCOM.FocuserServer
{
    /// <summary>
    /// Under Web API conventions, the Get, Post and Put prefixes on action names select the HTTP
    /// verb. That is what lets pairs such as GetTempComp and PutTempComp, or GetDefaultInstance and
    /// PostSetDefault, share one route template.
    /// </summary>
    public class FocuserController : ApiController
    {
        /// <summary>
        /// Web API builds a new controller for each request, so this reset marks every incoming
        /// call on the shared FocuserStorage.LastCallTimer before any action code runs.
        /// </summary>
        public FocuserController()
        {
            FocuserStorage.LastCallTimer.Reset();

        }

        /// <summary>
        /// Logs the exception, then throws an HttpResponseException wrapping a 500 Internal Server
        /// Error response, which Web API sends as the reply. It never returns normally, so the bare
        /// throw statements after each call to it never run. In value-returning actions they are
        /// only there because the compiler requires every path to end in a return or a throw.
        /// </summary>
        internal void ExceptionThrower(Exception ex)
        {
            Logger.LogMessage(ex);
            // Serializing the exception object itself with Json.NET sends its type, message and
            // stack trace to the client as JSON in the response body.
            var resp = new HttpResponseMessage(HttpStatusCode.InternalServerError)
                {Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(ex))};
            throw new HttpResponseException(resp);
        }

        [Route("CrossCOM/FocusLynx/V1/api/Focuser/")]
        public List<FocuserInstance> GetInstances()
        {
            try
            {
                // Returns the shared list object itself, which Web API serializes as a JSON array
                // of FocuserInstance keys.
                return FocuserStorage.FocuserInstanceIDs;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                // Never reached, because ExceptionThrower always throws; it exists so the method
                // has no path that ends without a value.
                throw;
            }
        }

        [Route("CrossCOM/FocusLynx/V1/api/Focuser/Instances/Default/")]
        public FocuserInstance GetDefaultInstance()
        {
            try
            {
                // Returns whatever is currently stored as default, which is set either by
                // PostSetDefault or by the first instance created through GetNewFocuserInstance.
                return FocuserStorage.DefaultInstance;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        /// <summary>
        /// The POST handler for the same route as GetDefaultInstance; it takes the new default from
        /// the JSON request body.
        /// </summary>
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/Instances/Default/")]
        public void PostSetDefault([FromBody] FocuserInstance value)
        {
            try
            {
                // Contains compares by FocuserInstance equality, so the posted value must match an
                // existing key. An unknown key reaches the client as a 500 carrying the serialized
                // KeyNotFoundException.
                if (!FocuserStorage.FocuserInstanceIDs.Contains(value))
                    throw new KeyNotFoundException("The default instance must already exist in the instances.");

                // Only the default marker changes here; the instance list and the instance map are
                // left as they are.
                FocuserStorage.DefaultInstance = value;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }
        
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/Drivers/LoadedInformation/")]
        public List<DriverDetails> GetLoadedDriverInformation()
        {
            try
            {
                // Asks DriverAccess.Focuser rather than FocuserStorage, so the result is not
                // derived from any stored instance.
                return DriverAccess.Focuser.GetLoadedDriverInfo();
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/SetupDialog
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/SetupDialog/")]
        public async Task GetSetupDialog(string driverGUID, int instanceID)
        {
            try
            {
                // Task.Run moves the SetupDialog call onto a thread-pool thread, and the await
                // holds the request open until that call returns. An exception thrown inside the
                // lambda resurfaces at the await and reaches the catch below.
                await Task.Run(() =>
                {
                    // new Guid throws FormatException when the route segment is not a valid GUID.
                    // Like a failed lookup, that ends in the 500 response built by
                    // ExceptionThrower.
                    var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                    focuserInstance.Focuser.SetupDialog();

                });
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Dispose
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Dispose/")]
        public void GetDispose(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Disposes the driver object but leaves its key in FocuserInstanceIDs and
                // FocuserInstances, so later requests with the same route still find the entry.
                focuserInstance.Focuser.Dispose();
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // Add a new focuser instance. localhost:49235/CrossCOM/FocusLynx/V1/api/Focuser/Add/57f8b2d0-2f9a-422f-abd6-962f77da65b4/
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/Add/{driverGUID}/")]
        public FocuserInstance GetNewFocuserInstance(string driverGUID)
        {
            try
            {
                // AddNewInstance receives only the GUID, so the instance number in the returned
                // key comes from storage. Clients must use that number in later per-device routes.
                var instance = FocuserStorage.AddNewInstance(new Guid(driverGUID));
                // The new key becomes the default only when it is the sole entry; for example, an
                // empty list that now holds just this key. With two or more entries the existing
                // default is kept, and the Contains check makes sure the single entry is this key.
                if (FocuserStorage.FocuserInstanceIDs.Count == 1)
                    if (FocuserStorage.FocuserInstanceIDs.Contains(instance))
                        FocuserStorage.DefaultInstance = instance;

                return instance;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // /CrossCOM/FocusLynx/V1/api/Focuser/Delete/Instance/57f8b2d0-2f9a-422f-abd6-962f77da65b4/7
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/Delete/Instance/{driverGUID}/{instanceID}")]
        public FocuserInstance DeleteFocuserInstance(string driverGUID, int instanceID)
        {
            try
            {
                // Apart from new Guid parsing the driver segment, nothing is validated here, so a
                // well-formed key that does not exist is simply skipped below.
                var instance = new FocuserInstance(new Guid(driverGUID), instanceID);
                // Removing the key from both the ID list and the instance map keeps them in step,
                // and SaveInstances persists the reduced set. An absent key skips all three steps,
                // and the request still succeeds.
                if (FocuserStorage.FocuserInstanceIDs.Contains(instance))
                {
                    FocuserStorage.FocuserInstanceIDs.Remove(instance);
                    FocuserStorage.FocuserInstances.RemoveValue(instance);
                    FocuserStorage.SaveInstances();
                }

                // The key is echoed back whether or not anything was deleted, so the response does
                // not tell those two cases apart.
                return instance;

            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Absolute
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Absolute/")]
        public bool GetAbsolute(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Each property read goes straight to the driver object through the entry's
                // Focuser member; the controller caches nothing between requests.
                return focuserInstance.Focuser.Absolute;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/IsMoving
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/IsMoving/")]
        public bool GetIsMoving(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Read from the driver on each request, so a client following a move started
                // through PutMove gets a new value every time it calls this route.
                return focuserInstance.Focuser.IsMoving;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }
        
        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/MaxIncrement
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/MaxIncrement/")]
        public int GetMaxIncrement(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Returned as the driver reports it; PutMove does not compare its argument against
                // this value.
                return focuserInstance.Focuser.MaxIncrement;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }
        
        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/MaxStep
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/MaxStep/")]
        public int GetMaxStep(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.MaxStep;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Position
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Position/")]
        public int GetPosition(string driverGUID, int instanceID)
        {
            {
                try {
                    var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                    // Returned as an int and written by Web API as a plain JSON number.
                    return focuserInstance.Focuser.Position;
                }
                catch (Exception ex)
                {
                    ExceptionThrower(ex);
                    throw;
                }
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/StepSize
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/StepSize/")]
        public double GetStepSize(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Returned as a double exactly as the driver reports it, with no conversion in the
                // controller.
                return focuserInstance.Focuser.StepSize;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/TempComp
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/TempComp/")]
        public bool GetTempComp(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.TempComp;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/TempComp
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/TempComp/")]
        public void PutTempComp(string driverGUID, int instanceID, [FromBody] bool tempComp)
        {
            {
                try {
                    var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                    // The new state arrives as a JSON boolean in the request body and is handed to
                    // the driver unchanged.
                    focuserInstance.Focuser.TempComp = tempComp;
                }
                catch (Exception ex)
                {
                    ExceptionThrower(ex);
                    throw;
                }
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/TempCompAvailable
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/TempCompAvailable/")]
        public bool GetTempCompAvailable(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Reports whether the driver offers temperature compensation; PutTempComp does not
                // consult it before setting TempComp.
                return focuserInstance.Focuser.TempCompAvailable;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }
        
        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Temperature
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Temperature/")]
        public double GetTemperature(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Temperature comes straight from the driver, with no unit conversion or rounding
                // in the controller.
                return focuserInstance.Focuser.Temperature;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/IsHomed
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/IsHomed/")]
        public bool GetIsHomed(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.IsHomed;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }
        
        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/IsHoming
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/IsHoming/")]
        public bool GetIsHoming(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Read from the driver on each call, so a client can follow a GetHome request by
                // calling this route again.
                return focuserInstance.Focuser.IsHoming;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Reverse
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Reverse/")]
        public bool GetReverse(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.Reverse;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Reverse
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Reverse/")]
        public void PutReverse(string driverGUID, int instanceID, [FromBody] bool value)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // The body value is handed to the driver unchanged; CanReverse is not checked
                // first.
                focuserInstance.Focuser.Reverse = value;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/CanReverse
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/CanReverse/")]
        public bool GetCanReverse(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.CanReverse;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/TargetPosition
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/TargetPosition/")]
        public int GetTargetPosition(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // TargetPosition is a separate driver property from Position and is read
                // independently of it.
                return focuserInstance.Focuser.TargetPosition;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Connected
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Connected/")]
        public bool GetConnected(string driverGUID, int instanceID)
        {
            try
            {
                // Unlike the other read routes, a miss here does not simply fail: the catch below
                // creates the missing entry and answers from it.
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.Connected;
            }
            catch (Exception ex)
            {
                // A lookup miss is recognized only by the exception message containing the text
                // "Key not found". Any other failure skips the recovery and goes straight to
                // ExceptionThrower.
                if (ex.Message.Contains("Key not found"))
                {
                    try
                    {
                        // Creates the entry under the exact GUID and instance number from the
                        // route. For example, a request for instance 3 of a driver that storage
                        // lacks gets instance 3 created, and its Connected state returned.
                        var focuserInstance = FocuserStorage.AddNewInstance(new Guid(driverGUID), instanceID);
                        if (focuserInstance != null)
                            return FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID)).Focuser.Connected;

                        // Reached when AddNewInstance returns null. Inside a catch block, the bare
                        // throw rethrows the original key-not-found exception, which the inner
                        // catch then passes to ExceptionThrower.
                        throw;
                    }
                    catch (Exception e)
                    {
                        // A failed creation and the rethrown original exception both end here, so
                        // the client sees whichever exception stopped the recovery.
                        ExceptionThrower(e);
                        throw;
                    }
                    
                }
                ExceptionThrower(ex);
                throw;
            

            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Connected
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Connected/")]
        public void PutConnected(string driverGUID, int instanceID, [FromBody] bool value)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // The bool comes from the JSON request body and is passed to the driver's
                // Connected setter as is.
                focuserInstance.Focuser.Connected = value;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Description
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Description/")]
        public string GetDescription(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Description, Name, DriverInfo and DriverVersion below are plain strings passed
                // through from the driver and serialized as JSON strings.
                return focuserInstance.Focuser.Description;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Name
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Name/")]
        public string GetName(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.Name;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/DriverInfo
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/DriverInfo/")]
        public string GetDriverInfo(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.DriverInfo;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/DriverVersion
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/DriverVersion/")]
        public string GetDriverVersion(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.DriverVersion;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/InterfaceVersion
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/InterfaceVersion/")]
        public short GetInterfaceVersion(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // InterfaceVersion is a short, so it serializes as a plain JSON number.
                return focuserInstance.Focuser.InterfaceVersion;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/SupportedActions
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/SupportedActions/")]
        public System.Collections.ArrayList GetSupportedActions(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // ArrayList is non-generic, so the JSON formatter writes each element according to
                // its runtime type.
                return focuserInstance.Focuser.SupportedActions;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/MaxInstances
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/MaxInstances/")]
        public int GetMaxInstances(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // MaxInstances and MaxClients are limits the driver reports. Neither
                // GetNewFocuserInstance nor PutConnectedCount in this controller checks against
                // them.
                return focuserInstance.Focuser.MaxInstances;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/MaxClients
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/MaxClients/")]
        public int GetMaxClients(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.MaxClients;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/DriverGUID
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/DriverGUID/")]
        public Guid GetDriverGUID(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Returns the GUID held by the driver object; it is not compared with the GUID
                // taken from the route.
                return focuserInstance.Focuser.DriverGUID;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/DriverName
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/DriverName/")]
        public string GetDriverName(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.DriverName;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/FriendlyName
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/FriendlyName/")]
        public string GetFriendlyName(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.FriendlyName;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/ConnectedCount
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/ConnectedCount/")]
        public int GetConnectedCount(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.ConnectedCount;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/ConnectedCount
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/ConnectedCount/")]
        public void PutConnectedCount(string driverGUID, int instanceID, [FromBody] int value)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // The count is overwritten with the body value as given. No range check happens
                // here, so zero or negative values reach the driver unchanged.
                focuserInstance.Focuser.ConnectedCount = value;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/DriverInstanceID
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/DriverInstanceID/")]
        public int GetDriverInstanceID(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Reads the number the driver object holds, rather than echoing the instanceID
                // from the route.
                return focuserInstance.Focuser.DriverInstanceID;
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Halt
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Halt/")]
        public void GetHalt(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Exposed as GET because of the Get prefix. The call goes straight to the driver,
                // and a void action makes Web API reply with no content.
                focuserInstance.Focuser.Halt();
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Home
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Home/")]
        public void GetHome(string driverGUID, int instanceID)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                focuserInstance.Focuser.Home();
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Move
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Move/")]
        public void PutMove(string driverGUID, int instanceID, [FromBody] int value)
        {
            try
            {
                var focuserInstance = FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // The body value is passed to Move unchanged; the controller does not decide
                // whether it is an absolute position or a relative step.
                focuserInstance.Focuser.Move(value);
            }
            catch (Exception ex)
            {
                // ExceptionThrower always throws, so a failed move still reaches the client as a
                // 500 response.
                ExceptionThrower(ex);
                
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Action/PrintTest/
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Action/{actionName}/{actionParameters}")]
        public System.Web.Http.Results.ResponseMessageResult GetAction(string driverGUID, int instanceID, string actionName, string actionParameters)
        {
            try
            {
                // Both the name and parameter segments must be present for this route. The
                // parameters arrive in the URL path and are URL-decoded before reaching Action, so
                // "a%20b" becomes "a b".
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));

                var actionResult = focuserInstance.Focuser.Action(actionName, WebUtility.UrlDecode(actionParameters));

                // The result is wrapped in a hand-built 202 Accepted response with string content,
                // so the client receives the action text as is rather than as a JSON-quoted
                // string. RequestMessage ties the response to the current request.
                var textResponse = new HttpResponseMessage(HttpStatusCode.Accepted)
                {
                    RequestMessage = Request,
                    Content = new StringContent(actionResult)
                };

                return new System.Web.Http.Results.ResponseMessageResult(textResponse);
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        // CrossCOM/FocusLynx/V1/api/Focuser/57f8b2d0-2f9a-422f-abd6-962f77da65b4/0/Action/Move
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/Action/{actionName}")]
        public string PostAction(string driverGUID, int instanceID, string actionName, [FromBody] string actionParameters)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                // Parameters come from the request body here but are still URL-decoded, so a
                // literal plus sign in the body reaches Action as a space. The returned string
                // goes through the normal JSON formatter, unlike GetAction's plain-text reply.
                return focuserInstance.Focuser.Action(actionName, WebUtility.UrlDecode(actionParameters));
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        /// <summary>
        /// Sends a command without returning a reply. The command segment is URL-decoded before
        /// reaching the driver, and raw is bound from the last path segment as a bool.
        /// </summary>
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/CommandBlind/{command}/{raw}")]
        public void GetCommandBlind(string driverGUID, int instanceID, string command, bool raw)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                focuserInstance.Focuser.CommandBlind(WebUtility.UrlDecode(command), raw);
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the same lookup and decoding as GetCommandBlind and returns the driver's bool
        /// answer as JSON true or false.
        /// </summary>
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/CommandBool/{command}/{raw}")]
        public bool GetCommandBool(string driverGUID, int instanceID, string command, bool raw)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.CommandBool(WebUtility.UrlDecode(command), raw);
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

        /// <summary>
        /// Uses the same lookup and decoding as GetCommandBlind and returns the driver's reply as a
        /// JSON string.
        /// </summary>
        [Route("CrossCOM/FocusLynx/V1/api/Focuser/{driverGUID}/{instanceID}/CommandString/{command}/{raw}")]
        public string GetCommandString(string driverGUID, int instanceID, string command, bool raw)
        {
            try
            {
                var focuserInstance =
                    FocuserStorage.FocuserInstances.GetValue(new FocuserInstance(new Guid(driverGUID), instanceID));
                return focuserInstance.Focuser.CommandString(WebUtility.UrlDecode(command), raw);
            }
            catch (Exception ex)
            {
                ExceptionThrower(ex);
                throw;
            }
        }

    }
}
