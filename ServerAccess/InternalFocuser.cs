/*
 * Exposes each focuser property and command as a request to the REST service for one driver GUID
 * and instance number. The path is that pair, then the member's name and a slash. Getters send a
 * GET and parse the body into the member's type; setters and Move send a PUT with a JSON value;
 * commands without a result send a GET and discard the reply. String members use the non-generic
 * Get, so JSON string bodies are decoded and other bodies are kept raw. Each wrapper rethrows
 * exceptions unchanged, so HTTP, parsing and status failures reach the caller as they occurred.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using CrossCOM.Device;
using CrossCOM.Focuser;

namespace ServerAccess
{
	public class InternalFocuser : IFocuser
	{
		internal string ApiString
		{
			get
			{
                // Example: a GUID in its default lowercase, hyphenated text form, followed by /0/
                // for instance 0. Because InstanceID is virtual, a subclass can redirect every
                // path.
                return this.InstanceTarget + "/" + this.InstanceID + "/";
			}
		}

		public Guid InstanceTarget { get; set; }
		public virtual int InstanceID { get; set; }

	    /// <summary>
	    /// The InstanceID assignment goes through any override; in Focuser that override writes the
	    /// settings.
	    /// </summary>
	    public InternalFocuser(Guid driverGuid, int instanceID)
		{
			this.InstanceTarget = driverGuid;
			this.InstanceID = instanceID;
		}


		/// <summary>
		/// Returns true if the Focuser Device is connected for use.
		/// </summary>
		public bool Connected
		{
			get
			{
				try
				{
					// The reply must be a JSON bool. An error status that Check lets pass gives
					// false here.
					return ApiAccess.Access.Get<bool>(this.ApiString + "Connected/");
				}
				catch
				{
					throw;
				}
			}
			set
			{
				try
				{
                    // Sends true or false as the JSON body. Focuser changes this only through its
                    // own Connected logic.
                    ApiAccess.Access.Put<bool>(this.ApiString + "Connected/", value);
				}
				catch
				{
					throw;
				}
			}
		}

        /// <summary>
		/// Returns an ArrayList of the supported actions.
		/// </summary>
		public ArrayList SupportedActions
		{
			get
			{
				try
				{
					// Json.NET fills a List<object> with the values it reads, turning JSON strings
					// into strings. The list is then copied into the ArrayList the interface
					// expects.
					return new ArrayList(ApiAccess.Access.Get<List<object>>(this.ApiString + "SupportedActions/"));
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Returns if the Focuser Device has the reverse function.
		/// </summary>
		public bool CanReverse
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "CanReverse/");
				}
				catch 
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the home status of the Focuser.
		/// </summary>
		public bool IsHomed
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "IsHomed/");
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the homing status of the Focuser.
		/// </summary>
		public bool IsHoming
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "IsHoming/");
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Gets the movement status of the Focuser.
		/// </summary>
		public bool IsMoving
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "IsMoving/");
				}
                catch
                {
                    throw;
                }
            }
		}

		/// <summary>
		/// Get the focuser park position.
		/// </summary>
		public float ParkPosition
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<float>(ApiString + "ParkPosition/");
				}
				catch
				{
					throw;
				}
			}
			set
			{
				try
				{
					ApiAccess.Access.Put<float>(ApiString + "ParkPosition/", value);
				}
				catch
				{
					throw;
				}
			}
		}

        /// <summary>
        /// Move the focuser to its park position.
        /// </summary>
        public void Park()
        {
            try
            {
                // The GET makes the server park the focuser; the reply text is dropped.
                ApiAccess.Access.Get(ApiString + "Park/");
            }
            catch
            {
                throw;
            }
        }

        public bool Reverse
        {
            get
            {
                try
                {
                    return ApiAccess.Access.Get<bool>(ApiString + "Reverse/");
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    ApiAccess.Access.Put<bool>(ApiString + "Reverse/", value);
                }
                catch
                {
                    throw;
                }
            }
        }

        public double StepSize
        {
			get
			{
				try
				{
					return ApiAccess.Access.Get<double>(ApiString + "StepSize/");
				}
				catch
				{
					throw;
				}
			}
		}

		public int TargetPosition
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "TargetPosition/");
				}
				catch
				{
					throw;
				}
			}
		}

		public int MaxInstances
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "MaxInstances/");
				}
				catch
				{
					throw;
				}
			}
		}

		public int MaxClients
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "MaxClients/");
				}
				catch
				{
					throw;
				}
			}
		}

		public Guid DriverGUID
		{
			get
			{
				try
				{
					// Json.NET reads the quoted GUID text in the reply into a Guid.
					return ApiAccess.Access.Get<Guid>(ApiString + "DriverGUID/");
				}
                catch
                {
                    throw;
                }
			}
		}

		public string DriverName
		{
			get
			{
				try
				{
					// Like the other string members, a JSON string reply is decoded and any other
					// reply is returned as text.
					return ApiAccess.Access.Get(ApiString + "DriverName/");
				}
				catch
				{
					throw;
				}
			}
		}

        public string FriendlyName
        {
            get
            {
                try
                {
                    return ApiAccess.Access.Get(ApiString + "FriendlyName/");
                }
                catch
                {
                    throw;
                }
            }
        }

        public int DriverInstanceID
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "DriverInstanceID/");
				}
                catch
                {
                    throw;
                }
			}
		}

		public bool Absolute
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "Absolute/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public int ConnectedCount
        {
            get
            {
                try
                {
                    // This counter lives on the server and is shared by every client of this
                    // instance. Focuser.Connected changes it by one with a read followed by a
                    // write.
                    return ApiAccess.Access.Get<int>(ApiString + "ConnectedCount/");
                }
                catch
                {
                    throw;
                }
            }
            set
            {
                try
                {
                    ApiAccess.Access.Put<int>(ApiString + "ConnectedCount/", value);
                }
                catch
                {
                    throw;
                }
            }
        }

        public string Description
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get(ApiString + "Description/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public string DriverInfo
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get(ApiString + "DriverInfo/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public string DriverVersion
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get(ApiString + "DriverVersion/");
				}
				catch
				{
					throw;
				}
			}
		}

        public short InterfaceVersion
		{
			get
			{
				try
				{
					// The JSON number must fit in a short, or Json.NET throws while parsing.
					return ApiAccess.Access.Get<short>(ApiString + "InterfaceVersion/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public string Name
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get(ApiString + "Name/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public int MaxStep
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "MaxStep/");
				}
                catch
                {
                    throw;
                }
			}
		}

        public int Position
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "Position/");
				}
				catch
				{
					throw;
				}
			}
		}

		public bool TempComp
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "TempComp/");
				}
				catch
				{
					throw;
				}
			}
			set
			{
				try
				{
					ApiAccess.Access.Put<bool>(ApiString + "TempComp/", value);
				}
				catch
				{
					throw;
				}
			}
		}

		public bool TempCompAvailable
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<bool>(ApiString + "TempCompAvailable/");
				}
				catch
				{
					throw;
				}
			}
		}

		public double Temperature
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<double>(ApiString + "Temperature/");
				}
				catch
				{
					throw;
				}
			}
		}

		public int MaxIncrement
		{
			get
			{
				try
				{
					return ApiAccess.Access.Get<int>(ApiString + "MaxIncrement/");
				}
				catch
				{
					throw;
				}
			}
		}

		public string Action(string ActionName, string ActionParameters)
		{
			try
			{
				// An empty string becomes none, so the path never holds an empty segment such as
				// Action/Name//.
				if (ActionParameters == string.Empty)
				{
					ActionParameters = "none";
				}


				// The length tested below is that of the encoded text. A space becomes + and keeps
				// its length, but a slash becomes %2F, so 70 slashes give 210 characters.
				var parameters = WebUtility.UrlEncode(ActionParameters);

				if (parameters.Length > 199) //IIS URLs are truncated at 260 characters, and localhost is 9 characters lost
				{

                    // Long parameters go in a POST body as a JSON string that is still
                    // URL-encoded. Example: 210 characters are posted, while a b, encoded as a+b,
                    // goes by GET as Action/Name/a+b/. ActionName is never encoded.
                    return ApiAccess.Access.Post(this.ApiString + "Action/" + ActionName + "/", parameters);
				}
				else
				{
					return ApiAccess.Access.Get(this.ApiString + "Action/" + ActionName + "/" + parameters + "/");
				}
			}
			catch
			{
				throw;
			}
		}

        public void CommandBlind(string Command, bool Raw = false)
        {
            try
            {
                // The command is encoded as Action's parameters are, so a '?' or '#' in it stays in
                // its path segment. Raw becomes "True" or "False".
                ApiAccess.Access.Get(this.ApiString + "CommandBlind/" + WebUtility.UrlEncode(Command) + "/" + Raw + "/");
            }
            catch
            {
                throw;
            }
        }

        public bool CommandBool(string Command, bool Raw = false)
        {
            try
            {
                // Uses the same path layout as CommandBlind; the reply must be a JSON bool.
                return ApiAccess.Access.Get<bool>(this.ApiString + "CommandBool/" + WebUtility.UrlEncode(Command) + "/" + Raw + "/");
            }
            catch
            {
                throw;
            }
        }

        public string CommandString(string Command, bool Raw = false)
        {
            try
            {
                return ApiAccess.Access.Get(this.ApiString + "CommandString/" + WebUtility.UrlEncode(Command) + "/" + Raw + "/");
            }
            catch
            {
                throw;
            }
        }

        public void Dispose()
        {
            try
            {
                // This asks the server to dispose the instance. Nothing local is released, and
                // Focuser's timer keeps running.
                ApiAccess.Access.Get(this.ApiString + "Dispose/");
            }
            catch
            {
                throw;
            }
        }


        public void SetupDialog()
		{
			try
			{
				// Sends a GET and ignores the reply text.
				ApiAccess.Access.Get(this.ApiString + "SetupDialog/");
			}
			catch
			{
				throw;
			}
		}



		/// <summary>
		/// Stop the focuser.
		/// </summary>
		public void Halt()
		{
			try
			{
				// Sends a GET and ignores the reply text.
				ApiAccess.Access.Get(this.ApiString + "Halt/");
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Initialize the home position of the Focuser focus axis.
		/// </summary>
		public void Home()
		{
			try
			{
				// Sends a GET and ignores the reply text.
				ApiAccess.Access.Get(this.ApiString + "Home/");
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Move the focuser.
		/// </summary>
		public void Move(int Position)
		{
			try
			{
				// Position is sent as a JSON integer body, so a target of 1500 is sent as 1500.
				ApiAccess.Access.Put<int>(this.ApiString + "Move/", Position);
			}
			catch
			{
				throw;
			}
		}
	}
}
