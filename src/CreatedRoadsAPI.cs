/*
 * Saves and loads user-built tracks as files handled by CommonStaticData, and rebuilds those
 * tracks in a Unity scene. Each file name is one of the prefix constants followed by a track name.
 * The listing methods scan the data directory and keep files whose path contains a track prefix.
 * The loaders read a track's part lines, its optional extra-component flags and its car
 * starting-point index, each from its own prefixed file. The save methods write the same keyword
 * lines the loaders match, so those strings must stay identical on both sides; many methods take a
 * prefixed name and use the piece after the first underscore.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

using GallaDex.UIFramework;


namespace GallaDex.TrackAndTrainFramework
{
	
	public class CreatedRoadsAPI : MonoBehaviour
	{
		
		/// <summary>
		/// Bare prefixes without the trailing underscore. Only getTrackTypeBasedOnPrefixName
		/// compares against them, and only when its caller passes false for isWithUnderscoreSign.
		/// </summary>
		public const string namePrefixRaceTrackNoUnderscore = "trackData";
		
		public const string namePrefixSimpleCityRoadNoUnderscore = "cityRoadData";

		public const string namePrefixHQDRoadNoUnderscore = "HQDRoadData";
		
		public const string namePrefixKartTrackNoUnderscore = "KartTrackData";

		public const string namePrefixRailAndRoadNoUnderscore = "RailAndRoad";
		

		/// <summary>
		/// A track's part file is named with this prefix plus the track name, so a race track
		/// called Oval is stored as "trackData_Oval". The listing methods detect track files by
		/// finding one of these five strings anywhere in a path.
		/// </summary>
		public const string namePrefixRaceTrack = "trackData_";
		
		public const string namePrefixSimpleCityRoad = "cityRoadData_";

		public const string namePrefixHQDRoad = "HQDRoadData_";
		
		public const string namePrefixKartTrack = "KartTrackData_";
		
		public const string namePrefixRailAndRoad = "RailAndRoad_";


		/// <summary>
		/// A starting-point file holds one line with the car's start index. The file for a track is
		/// this prefix plus its bare name, for example "HQDRoadCarPointIdx_Main".
		/// </summary>
		public const string namePrefixCarStartingPointRaceTrak = "redYellowCarPointIdx_";

		public const string namePrefixCarStartingPointHQDRoad = "HQDRoadCarPointIdx_";

		public const string namePrefixCarStartingPointSimpleCityRoad = "cityRoadCarPointIdx_";

		public const string namePrefixCarStartingPointKartTrack = "kartTrackCarPointIdx_";

		public const string namePrefixCarStartingPointRailAndRoad = "RailAndRoadCarPointIdx_";
		


			
		/// <summary>
		/// An extra-component file lists one keyword per line for each enabled option. A missing
		/// file means every option is off.
		/// </summary>
		public const string namePrefixExtraComponentOnHQDRoad = "trackExtraPropsHQDTrack_";

		public const string namePrefixExtraComponentOnRedAndYellowRaceTrack = "trackExtraProps_";

		/// <summary>
		/// SimpleCityRoad has no flags struct here; this prefix is only used when deleting a city
		/// road's files.
		/// </summary>
		public const string namePrefixExtraComponentOnSimpleCityRoad = "NoExtraComponentInThisTrack_";
		
		public const string namePrefixExtraComponentOnKartTrack = "trackExtraPropsKartTrack_";

		public const string namePrefixExtraComponentOnRailAndRoad = "trackExtraPropsRailAndRoad_";

		
		/// <summary>
		/// Returns the file names, without directories, of the non-PNG files whose path contains
		/// any of the five track prefixes, in the order getAllDirFiles gives them. A path ending in
		/// "cityRoadData_Town" yields "cityRoadData_Town".
		/// </summary>
		public static List<string> getAllCreatedRoads()
		{
			// getAllDirFiles is called again on every call; this class caches nothing between
			// calls.
			string[] allFilesOfCreatedRoads = CommonStaticData.getAllDirFiles();
			List<string> returnValue = new List<string>();
			foreach (string dataFiles in allFilesOfCreatedRoads)
			{
				// The match is a case-sensitive substring test on the whole path, so a prefix may
				// sit anywhere in the path, not only at the start of the file name.
				if (dataFiles.Contains(namePrefixRaceTrack) || dataFiles.Contains(namePrefixSimpleCityRoad) || dataFiles.Contains(namePrefixHQDRoad) || dataFiles.Contains(namePrefixKartTrack)|| dataFiles.Contains(namePrefixRailAndRoad))
				{
					string fileName = System.IO.Path.GetFileName(dataFiles);
					// Paths containing ".png" are left out, so images that share a track prefix
					// are not listed as tracks.
					if(!dataFiles.Contains(".png"))
					{
						returnValue.Add(fileName);
					}
				}
			}
			return returnValue;
		}
		
		
		/// <summary>
		/// Like getAllCreatedRoads, but returns only the text between the first and second
		/// underscore of each file name. "trackData_Oval" gives "Oval", while "trackData_My_Oval"
		/// gives only "My".
		/// </summary>
		public static List<string> getAllCreatedRoadsOnlyName()
		{
			string[] allFilesOfCreatedRoads = CommonStaticData.getAllDirFiles();
			List<string> returnValue = new List<string>();
			foreach (string dataFiles in allFilesOfCreatedRoads)
			{
				if (dataFiles.Contains(namePrefixRaceTrack) || dataFiles.Contains(namePrefixSimpleCityRoad) || dataFiles.Contains(namePrefixHQDRoad) || dataFiles.Contains(namePrefixKartTrack)|| dataFiles.Contains(namePrefixRailAndRoad))
				{
					string fileName = System.IO.Path.GetFileName(dataFiles);
					string[] allParts = fileName.Split('_');
					// Here the PNG test looks only at that piece: "trackData_Oval.png" gives
					// "Oval.png", which contains ".png" and is skipped.
					if(!allParts[1].Contains(".png"))
					{
						returnValue.Add(allParts[1]);
					}
				}
			}
			return returnValue;
		}
		
	
		/// <summary>
		/// Selects which set of prefixes a method uses. getTrackTypeBasedOnPrefixName returns Null
		/// when no prefix matches, and no switch in this class has a case for Null.
		/// </summary>
		public enum TrackTypeAPI
		{
			RedAndYellowRaceTrack,
			SimpleCityRoad,
			HQDRoad,
			KartTrack,
			RailAndRoad,
			Null
		}

		/// <summary>
		/// Returns file names, without directories, for one track kind. It uses the same substring
		/// and ".png" tests as getAllCreatedRoads, but only with the prefix chosen below.
		/// </summary>
		public static List<string> getSingleCreatedRoads(TrackTypeAPI trackType)
		{
			
			string[] allFilesOfCreatedRoads = CommonStaticData.getAllDirFiles();
			List<string> returnValue = new List<string>();

			string namePrefixRoadType = string.Empty;
			
			// Maps the enum to its underscore prefix; a type without a case here, such as Null,
			// leaves namePrefixRoadType unchanged.
			switch (trackType)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					namePrefixRoadType = namePrefixRaceTrack;
					break;
				case TrackTypeAPI.SimpleCityRoad:
					namePrefixRoadType = namePrefixSimpleCityRoad;
					break;
				case TrackTypeAPI.HQDRoad:
					namePrefixRoadType = namePrefixHQDRoad;
					break;
				case TrackTypeAPI.KartTrack:
					namePrefixRoadType = namePrefixKartTrack;
					break;
				case TrackTypeAPI.RailAndRoad:
					namePrefixRoadType = namePrefixRailAndRoad;
					break;
			}
			
			foreach (string dataFiles in allFilesOfCreatedRoads)
			{
				// The prefixes end in an underscore and are compared case-sensitively. So
				// "trackData_" does not match "KartTrackData_Ring", whose text holds "TrackData_"
				// with a capital T.
				if (dataFiles.Contains(namePrefixRoadType))
				{
					string fileName = System.IO.Path.GetFileName(dataFiles);
					if(!dataFiles.Contains(".png"))
					{
						returnValue.Add(fileName);
					}

				}
			}
			return returnValue;
		}
		
		
		
		/// <summary>
		/// Per-kind version of getAllCreatedRoadsOnlyName: for KartTrack, "KartTrackData_Ring" is
		/// returned as "Ring".
		/// </summary>
		public static List<string> getSingleCreatedRoadsOnlyName(TrackTypeAPI trackType)
		{
			
			string[] allFilesOfCreatedRoads = CommonStaticData.getAllDirFiles();
			List<string> returnValue = new List<string>();
			
			string namePrefixRoadType = string.Empty;
			
			switch (trackType)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					namePrefixRoadType = namePrefixRaceTrack;
					break;
				case TrackTypeAPI.SimpleCityRoad:
					namePrefixRoadType = namePrefixSimpleCityRoad;
					break;
				case TrackTypeAPI.HQDRoad:
					namePrefixRoadType = namePrefixHQDRoad;
					break;
				case TrackTypeAPI.KartTrack:
					namePrefixRoadType = namePrefixKartTrack;
					break;
				case TrackTypeAPI.RailAndRoad:
					namePrefixRoadType = namePrefixRailAndRoad;
					break;
			}
			
			foreach (string dataFiles in allFilesOfCreatedRoads)
			{
				if (dataFiles.Contains(namePrefixRoadType))
				{
					string fileName = System.IO.Path.GetFileName(dataFiles);
					string[] allParts = fileName.Split('_');
					// The PNG test looks at the bare-name piece, as in getAllCreatedRoadsOnlyName.
					if(!allParts[1].Contains(".png"))
					{
						returnValue.Add(allParts[1]);
					}
					
				}
			}
			return returnValue;
		}
		
		
		
		
		
	
		
		/// <summary>
		/// Returns the raw lines of a bare-named track's part file. It returns null when the file
		/// is missing, or when the type is RailAndRoad or Null, which have no case below, so
		/// callers must check for null.
		/// </summary>
		public static List<string> getCompleteListOfTrackPartsDirty(string trackName, TrackTypeAPI type)
		{
			List<string> trackPartsToReturn = null;
            switch (type)
            {
                case TrackTypeAPI.RedAndYellowRaceTrack:
                    if (CommonStaticData._fileExists(namePrefixRaceTrack + trackName))
                    {
                        trackPartsToReturn = new List<string>();
                        trackPartsToReturn = CommonStaticData.getStringList(namePrefixRaceTrack + trackName);
                    }
                    break;
                case TrackTypeAPI.SimpleCityRoad:
                    if (CommonStaticData._fileExists(namePrefixSimpleCityRoad + trackName))
                    {
                        trackPartsToReturn = new List<string>();
                        trackPartsToReturn = CommonStaticData.getStringList(namePrefixSimpleCityRoad + trackName);
                    }
                    break;
                case TrackTypeAPI.HQDRoad:
                    if (CommonStaticData._fileExists(namePrefixHQDRoad + trackName))
                    {
                        trackPartsToReturn = new List<string>();
                        trackPartsToReturn = CommonStaticData.getStringList(namePrefixHQDRoad + trackName);
                    }
                    break;
                case TrackTypeAPI.KartTrack:
                    if (CommonStaticData._fileExists(namePrefixKartTrack + trackName))
                    {
                        trackPartsToReturn = new List<string>();
                        trackPartsToReturn = CommonStaticData.getStringList(namePrefixKartTrack + trackName);
                    }
                    break;
            }
			return trackPartsToReturn;
		}
		
		
		
		
		/// <summary>
		/// One placed part of a saved track, as parsed by getCompleteListOfTrackParts. The position
		/// index is kept as the string found in the line, not as a number.
		/// </summary>
		public struct TrackPartData
		{
			public TrackTypeAPI trackType;
			public string trackName;
			public string partName;
			public string partPositionIdx;
		}
		
		
		
		
		/// <summary>
		/// Parses each line of the track's part file into a TrackPartData, keeping file order. It
		/// returns null when _fileExists reports no file for the built name. RailAndRoad and Null
		/// have no case below, so no track prefix is chosen for them.
		/// </summary>
		public static List<TrackPartData> getCompleteListOfTrackParts(string trackName, TrackTypeAPI type)
		{
			List<TrackPartData> trackPartsToReturn = null;
			List<string> trackParts = new List<string>();
			string nameOfTrackData = string.Empty;
			switch (type)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					nameOfTrackData = namePrefixRaceTrack + trackName;
					break;
				case TrackTypeAPI.SimpleCityRoad:
					nameOfTrackData = namePrefixSimpleCityRoad + trackName;
					break;
				case TrackTypeAPI.HQDRoad:
					nameOfTrackData = namePrefixHQDRoad + trackName;
					break;
				case TrackTypeAPI.KartTrack:
					nameOfTrackData = namePrefixKartTrack + trackName;
					break;
			}
			
			// The list is only created when the file exists, so a missing track returns null, not
			// an empty list.
			if (CommonStaticData._fileExists(nameOfTrackData))
			{
				trackPartsToReturn = new List<TrackPartData>();
				trackParts = CommonStaticData.getStringList(nameOfTrackData);
				for (int i = 0; i < trackParts.Count; i++)
				{
					TrackPartData dt;
					dt = new TrackPartData();
					dt.trackName = trackName;
					dt.trackType = type;
					// The position index is the text that getValueBetweenChar takes from between
					// '(' and ')' in the whole line.
					dt.partPositionIdx = CommonStaticData.getValueBetweenChar('(', ')', trackParts[i]);
					
					// Each line needs a '#' with the part name after it: for a line like
					// "slot(7)#curveA", tmpParts[1] is "curveA". A line without '#' makes
					// tmpParts[1] throw IndexOutOfRangeException, and a second '#' cuts the name
					// at that point.
					string[] tmpParts = trackParts[i].Split('#');
					dt.partName = tmpParts[1];
					
					trackPartsToReturn.Add(dt);
				}
			}
			return trackPartsToReturn;
		}
		
		
		
		/// <summary>
		/// Flags for the optional decorations of a RedAndYellowRaceTrack; each true flag becomes
		/// one keyword line in its extra-component file.
		/// </summary>
		public struct ExtraComponentOnRaceTrack
		{
			public bool WantLightOnLamp;
			public bool WantLamp;
			public bool WantFences;
			public bool WantTires;
		}
		
		/// <summary>
		/// HQD road flags, stored as the keywords "HQDLamps", "HQDProps" and "HQDTrafficLights".
		/// </summary>
		public struct ExtraComponentOnHQDRoad
		{
		    public bool WantLampsOnHQDTrack;
		    public bool WantPropsOnHQDTrack;
		    public bool WantTrafficLightsOnHQDTrack;
	    }
	    
	    /// <summary>
	    /// Kart track flags, stored under keywords spelled the same as the field names.
	    /// </summary>
	    public struct ExtraComponentOnKartTrack
	    {
		    public bool WantRailOnKartTrack;
		    public bool WantPropsOnKartTrack;
		    public bool WantTreesOnKartTrack;
	    }
	    
		
		/// <summary>
		/// Builds the flags from a race track's extra-component file, using the bare track name.
		/// All flags start false, and each line equal to "fences", "tires", "lamp" or "lightOnLamp"
		/// turns its flag on. Unknown lines and null entries are ignored, and repeated lines change
		/// nothing more. A missing file returns all false.
		/// </summary>
		public static ExtraComponentOnRaceTrack getExtraComponentValueOnRaceTrack(string trackName)
		{
			ExtraComponentOnRaceTrack returnData;
			returnData = new ExtraComponentOnRaceTrack();
			returnData.WantFences = false;
			returnData.WantLamp = false;
			returnData.WantLightOnLamp = false;
			returnData.WantTires = false;

			if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName))
			{
				List<string> stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
				foreach (string line in stringList)
				{
					if (line != null)
					{
						switch (line)
						{
							case "fences":
								returnData.WantFences = true;
								break;
							case "tires":
								returnData.WantTires = true;
								break;
							case "lamp":
								returnData.WantLamp = true;
								break;
							case "lightOnLamp":
								returnData.WantLightOnLamp = true;
								break;
							default:
								break;
						}
					}
				}
			}
			return returnData;
		}
		
		
		
		/// <summary>
		/// Same scheme for HQD roads. Matching is exact and case-sensitive, so a line "hqdlamps"
		/// would not set WantLampsOnHQDTrack.
		/// </summary>
		public static ExtraComponentOnHQDRoad getExtraComponentValueOnHQDRoad(string trackName)
		{
		    ExtraComponentOnHQDRoad returnData;
		    returnData = new ExtraComponentOnHQDRoad();
		    returnData.WantLampsOnHQDTrack = false;
		    returnData.WantPropsOnHQDTrack = false;
		    returnData.WantTrafficLightsOnHQDTrack = false;

                if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackName))
                {
                    List<string> stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnHQDRoad + trackName);
                    foreach (string line in stringList)
                    {
                        if (line != null)
                        {
                            switch (line)
                            {
                                case "HQDLamps":
                                    returnData.WantLampsOnHQDTrack = true;
                                    break;
                                case "HQDProps":
                                    returnData.WantPropsOnHQDTrack = true;
                                    break;
                                case "HQDTrafficLights":
                                    returnData.WantTrafficLightsOnHQDTrack = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }
                
                return returnData;
            }
        
        
        
        /// <summary>
        /// Same scheme for kart tracks, matching the keyword lines written by
        /// saveExtraComponentOnKartTrack.
        /// </summary>
        public static ExtraComponentOnKartTrack getExtraComponentValueOnKartTrack(string trackName)
        {
            ExtraComponentOnKartTrack returnData;
            returnData = new ExtraComponentOnKartTrack();
            returnData.WantPropsOnKartTrack = false;
            returnData.WantRailOnKartTrack = false;
            returnData.WantTreesOnKartTrack = false;

                if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackName))
                {
                    List<string> stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnKartTrack + trackName);
                    foreach (string line in stringList)
                    {
                        if (line != null)
                        {
                            switch (line)
                            {
                                case "WantPropsOnKartTrack":
                                    returnData.WantPropsOnKartTrack = true;
                                    break;
                                case "WantRailOnKartTrack":
                                    returnData.WantRailOnKartTrack = true;
                                    break;
                                case "WantTreesOnKartTrack":
                                    returnData.WantTreesOnKartTrack = true;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                }

                return returnData;
        }
		
		
		/// <summary>
		/// Reads the car starting-point index for a bare track name. It returns "0" when the file
		/// is missing or the type is RailAndRoad or Null, which have no case below. The result
		/// stays a string, so callers parse it themselves.
		/// </summary>
		public static string getCarStartingPointIdx(string trackName, TrackTypeAPI type)
		{
			string tmpRet = "0";
			switch (type)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointRaceTrak + trackName))
					{
						// The first line is trimmed, so spaces or a trailing carriage return do
						// not reach the caller.
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointRaceTrak +  trackName).Trim();
					}
					break;
				case TrackTypeAPI.SimpleCityRoad:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointSimpleCityRoad + trackName))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointSimpleCityRoad + trackName).Trim();
					}
					break;
				case TrackTypeAPI.HQDRoad:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointHQDRoad + trackName))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointHQDRoad + trackName).Trim();
					}
					break;
				case TrackTypeAPI.KartTrack:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointKartTrack + trackName))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointKartTrack + trackName).Trim();
					}
					break;
			}
			
			return tmpRet;
		}
		
		
		/// <summary>
		/// Takes a prefixed name and reads the file for the piece after the first underscore.
		/// "KartTrackData_Ring" reads "kartTrackCarPointIdx_Ring". A name without '_' makes index 1
		/// throw IndexOutOfRangeException; otherwise the defaults match getCarStartingPointIdx.
		/// </summary>
		public static string getCarStartingPointIdxUsingPrefixAndName(string trackName, TrackTypeAPI type)
		{
			string tmpRet = "0";
			string[] trackPerfixAndNameSplits = trackName.Split('_');
			string trackNameIsolate = trackPerfixAndNameSplits[1];
			switch (type)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointRaceTrak + trackNameIsolate))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointRaceTrak + trackNameIsolate).Trim();
					}
					break;
				case TrackTypeAPI.SimpleCityRoad:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointSimpleCityRoad + trackNameIsolate))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointSimpleCityRoad + trackNameIsolate).Trim();
					}
					break;
				case TrackTypeAPI.HQDRoad:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointHQDRoad + trackNameIsolate))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointHQDRoad + trackNameIsolate).Trim();
					}
					break;
				case TrackTypeAPI.KartTrack:
					if (CommonStaticData._fileExists(namePrefixCarStartingPointKartTrack + trackNameIsolate))
					{
						tmpRet = CommonStaticData.readOneLineFromFile(namePrefixCarStartingPointKartTrack + trackNameIsolate).Trim();
					}
					break;
			}
			Debug.Log("----------------------------------->> : " + trackName + " : " +trackNameIsolate + " : " + type + " namePrefixCarStartingPointRaceTrak : redYellowCarPointIdx_ tmpRet : " + tmpRet);
			return tmpRet;
		}
		
		
		/// <summary>
		/// Writes val as text to the starting-point file for the piece after the first underscore.
		/// ("HQDRoadData_Main", 3, HQDRoad) saves "3" under "HQDRoadCarPointIdx_Main". RailAndRoad
		/// and Null write nothing, and a name without '_' throws IndexOutOfRangeException before
		/// any write.
		/// </summary>
		public static void setCarStartingPoint(string trackPerfixAndName, int val, TrackTypeAPI type)
		{
			Debug.Log("*************setCarStartingPoint : " + trackPerfixAndName + " type : " + type);
			string[] trackPerfixAndNameSplits = trackPerfixAndName.Split('_');
			string trackName = trackPerfixAndNameSplits[1];
			switch (type)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					CommonStaticData.saveStringToFile(namePrefixCarStartingPointRaceTrak + trackName, val.ToString());
					break;
				case TrackTypeAPI.SimpleCityRoad:
					CommonStaticData.saveStringToFile(namePrefixCarStartingPointSimpleCityRoad + trackName, val.ToString());
					break;
				case TrackTypeAPI.HQDRoad:
					CommonStaticData.saveStringToFile(namePrefixCarStartingPointHQDRoad + trackName, val.ToString());
					break;
				case TrackTypeAPI.KartTrack:
					CommonStaticData.saveStringToFile(namePrefixCarStartingPointKartTrack + trackName, val.ToString());
					break;
			}
		}
		
		
		/// <summary>
		/// Rebuilds a track's look from its part file by giving each scene slot the sprite named in
		/// its line. The slot is found by the name receiverSlotContainerNamePrefix + "(" + index +
		/// ")", so prefix "slot" and index 7 look for "slot(7)". When a sprite in toDragImgList has
		/// a texture named like the part, the slot's SpriteRenderer gets the sprite loaded from
		/// Resources. The scale and collider are then set for the track kind. This overload acts
		/// only when isReceiverImage is false; with true, the inner loop does nothing.
		/// </summary>
		public static void createTrackImagesFromFile(
			string fileName, 
			Sprite[] toDragImgList,
			string receiverSlotContainerNamePrefix,
			bool isDropReceiver,    
			char charIdxSeparator,
			bool isReceiverImage,
			TrackTypeAPI type)
		{
			List<string> trackParts = new List<string>();
			trackParts = CommonStaticData.getStringList(fileName);
			// Each line has the same "(index)#name" layout as in getCompleteListOfTrackParts, but
			// here the index is read only from the text before '#'.
			for (int i = 0; i < trackParts.Count; i++)
			{
				string[] tmpParts = trackParts[i].Split('#');
				string propImgName = tmpParts[1];
				string partIdx = CommonStaticData.getValueBetweenChar('(', ')', tmpParts[0]);
				// GameObject.Find returns null for a missing slot, and the .transform access then
				// throws, which stops the rebuild at that line.
				Transform receiver = GameObject.Find(receiverSlotContainerNamePrefix + "(" + partIdx + ")").transform;
				

				foreach (Sprite img in toDragImgList)
				{
					if (!isReceiverImage)
					{
						if (img.texture.name == propImgName)
						{

							// RailAndRoad sprites load from the "RailAndRoadImages/" folder under
							// Resources; other kinds load by bare name from the Resources root.
							// Resources.Load returns null when no asset matches, which clears the
							// slot's sprite.
							if (type == TrackTypeAPI.RailAndRoad)
							{
								receiver.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("RailAndRoadImages/" + propImgName);
							}
							else
							{
								receiver.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(propImgName);
							}

							// City and HQD tiles use scale 2 with a 2.56 collider; the other kinds
							// use scale 1 with 5.12. BoxCollider2D size is in the slot's local
							// units, so both give 5.12 by 5.12 in the parent's space (2.56 × 2 =
							// 5.12).
							switch (type)
							{
								case TrackTypeAPI.RedAndYellowRaceTrack:
									receiver.localScale = new Vector3(1, 1, 1);
									// In this overload the collider is optional; a slot without a
									// BoxCollider2D still gets its sprite and scale.
									if ((receiver.GetComponent<BoxCollider2D>()) != null)
									{
										receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f);
									}
									break;
								case TrackTypeAPI.SimpleCityRoad:
									receiver.localScale = new Vector3(2, 2, 2);
									if ((receiver.GetComponent<BoxCollider2D>()) != null)
									{
										receiver.GetComponent<BoxCollider2D>().size = new Vector2(2.56f, 2.56f);
									}
									break;
								case TrackTypeAPI.HQDRoad:
									receiver.localScale = new Vector3(2, 2, 2);
									if ((receiver.GetComponent<BoxCollider2D>()) != null)
									{
										receiver.GetComponent<BoxCollider2D>().size = new Vector2(2.56f, 2.56f);
									}
									break;
								case TrackTypeAPI.KartTrack:
									receiver.localScale = new Vector3(1, 1, 1);
									if ((receiver.GetComponent<BoxCollider2D>()) != null)
									{
										receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f);
									}
									break;
								case TrackTypeAPI.RailAndRoad:
									receiver.localScale = new Vector3(1, 1, 1);
									if ((receiver.GetComponent<BoxCollider2D>()) != null)
									{
										receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f);
									}
									break;

							}
						}
					}
				}
			}
		}
		
		
		/// <summary>
		/// Overload for UI prefabs: each item is matched by the texture name of its
		/// UnityEngine.UI.Image sprite. With isReceiverImage true, it clones the first matching
		/// prefab into the slot. Otherwise it sets the slot's sprite like the Sprite overload and
		/// also marks the slot as filled.
		/// </summary>
		public static void createTrackImagesFromFile(
			string fileName, 
			GameObject[] toDragImgList,
			string receiverSlotContainerNamePrefix,
			bool isDropReceiver,    
			char charIdxSeparator,
			bool isReceiverImage,
			TrackTypeAPI type)
		{
			List<string> trackParts = new List<string>();
			trackParts = CommonStaticData.getStringList(fileName);
			for (int i = 0; i < trackParts.Count; i++)
			{
				string[] tmpParts = trackParts[i].Split('#');
				string propImgName = tmpParts[1];
				string partIdx = CommonStaticData.getValueBetweenChar('(', ')', tmpParts [0]);
				Transform receiver = GameObject.Find(receiverSlotContainerNamePrefix + "(" + partIdx + ")").transform;
			
				
				foreach (GameObject img in toDragImgList)
				{
					if (isReceiverImage)
					{
						if (img.gameObject.GetComponent<UnityEngine.UI.Image>().sprite.texture.name == propImgName)
						{
							// The clone is created at the prefab's own position and rotation, then
							// parented to the slot.
							GameObject newImg = GameObject.Instantiate(
								                    img.gameObject,
								                    img.transform.position,
								                    img.transform.rotation
							                    );
							newImg.transform.SetParent(receiver);
							// The clone is named "propImage(" + index + ")", reusing the index of
							// its slot.
							newImg.name = "propImage(" + partIdx + ")";
							// SetParent keeps the world transform by default, which can change
							// localScale under a scaled slot, so the scale is reset to 1 after
							// parenting.
							newImg.transform.localScale = new Vector3(1, 1, 1);
							
							// With isDropReceiver true, the clone's BBDragHandler.renewImage is
							// set to false; the prefab must then carry a BBDragHandler.
							if (isDropReceiver)
							{
								newImg.GetComponent<BBDragHandler>().renewImage = false;
							}
							// Stops after the first matching prefab, so each part line makes at
							// most one clone.
							break;
                        }
					}
					else
					{
						if (img.gameObject.GetComponent<UnityEngine.UI.Image>().sprite.texture.name == propImgName)
						{
							if (type == TrackTypeAPI.RailAndRoad)
							{
								receiver.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("RailAndRoadImages/" + propImgName);
							}
							else
							{
								receiver.gameObject.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(propImgName);
							}
								// Marks the slot as occupied through its BBOnCreateBaseController,
								// so every slot reached here needs that component.
								receiver.gameObject.GetComponent<BBOnCreateBaseController>().isEmpty = false;
							
							// Same scale and collider values as the Sprite overload, but the
							// BoxCollider2D is used without a null check, so the slot must have
							// one.
							switch (type)
							{
								case TrackTypeAPI.RedAndYellowRaceTrack:
									receiver.localScale = new Vector3(1, 1, 1);
									receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f); 
									break;
								case TrackTypeAPI.SimpleCityRoad:
									receiver.localScale = new Vector3(2, 2, 2);
									receiver.GetComponent<BoxCollider2D>().size = new Vector2(2.56f, 2.56f); 
									break;
								case TrackTypeAPI.HQDRoad:
									receiver.localScale = new Vector3(2, 2, 2);
									receiver.GetComponent<BoxCollider2D>().size = new Vector2(2.56f, 2.56f); 
									break;
								case TrackTypeAPI.KartTrack:
									receiver.localScale = new Vector3(1, 1, 1);
									receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f); 
									break;
								case TrackTypeAPI.RailAndRoad:
									receiver.localScale = new Vector3(1, 1, 1);
									receiver.GetComponent<BoxCollider2D>().size = new Vector2(5.12f, 5.12f); 
									break;
							}
						}
					}
				}
			}
		}
		
		
		
	    
	    /// <summary>
	    /// Rewrites a kart track's extra-component file for a bare track name. The old file is
	    /// deleted first, then one keyword is saved per true flag. When no flag is true no file is
	    /// written, which the readers treat as all options off.
	    /// </summary>
	    public static void saveExtraComponentOnKartTrack(ExtraComponentOnKartTrack data, string trackName)
	    {
	        Debug.Log("saveExtraComponentOnKartTrack ---->>> : " + trackName);
	        List<string> writeData = new List<string>();
        
            if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackName))
            {
                CommonStaticData.deleteFile(namePrefixExtraComponentOnKartTrack + trackName);
            }
        
            if (data.WantPropsOnKartTrack)
            {
                writeData.Add("WantPropsOnKartTrack");
            }
            
            if (data.WantRailOnKartTrack)
            {
                writeData.Add("WantRailOnKartTrack");
            }
            
            if (data.WantTreesOnKartTrack)
            {
                writeData.Add("WantTreesOnKartTrack");
            }
            
            // Skipping the save on an empty list keeps "no file" as the only stored form of
            // "nothing selected".
            if (writeData.Count > 0)
            {
                CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnKartTrack + trackName);
            }
	    }
	    
	    /// <summary>
	    /// With usePrefixAndName false, this forwards to the two-argument overload. With true, it
	    /// uses the piece after the first underscore, so "KartTrackData_Ring" writes
	    /// "trackExtraPropsKartTrack_Ring". A name without '_' then throws
	    /// IndexOutOfRangeException.
	    /// </summary>
	    public static void saveExtraComponentOnKartTrack(ExtraComponentOnKartTrack data, string trackName, bool usePrefixAndName)
	    {
	        if (!usePrefixAndName)
	        {
	            saveExtraComponentOnKartTrack(data,trackName);
	        }
	        else
	        {
	            string[] trackPrefixAndName = trackName.Split('_');
		        List<string> writeData = new List<string>();
	        
	            if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackPrefixAndName[1]))
	            {
	                CommonStaticData.deleteFile(namePrefixExtraComponentOnKartTrack + trackPrefixAndName[1]);
	            }
	        
	            if (data.WantPropsOnKartTrack)
	            {
	                writeData.Add("WantPropsOnKartTrack");
	            }
	            
	            if (data.WantRailOnKartTrack)
	            {
	                writeData.Add("WantRailOnKartTrack");
	            }
	            
	            if (data.WantTreesOnKartTrack)
	            {
	                writeData.Add("WantTreesOnKartTrack");
	            }
	            
	            if (writeData.Count > 0)
	            {
	                CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnKartTrack + trackPrefixAndName[1]);
	            }
	        }
	    }
	        
		
		/// <summary>
		/// HQD version of the same delete-then-write scheme. It saves "HQDLamps", "HQDProps" and
		/// "HQDTrafficLights", in that order, for the flags that are true.
		/// </summary>
		public static void saveExtraComponentOnHQDRoad(ExtraComponentOnHQDRoad data, string trackName)
		{
			List<string> writeData = new List<string>();
			
			if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackName))
			{
				CommonStaticData.deleteFile(namePrefixExtraComponentOnHQDRoad + trackName);
			}
			
			if (data.WantLampsOnHQDTrack)
			{
				writeData.Add("HQDLamps");
			}
			
			if (data.WantPropsOnHQDTrack)
			{
				writeData.Add("HQDProps");
			}
			
			if (data.WantTrafficLightsOnHQDTrack)
			{
				writeData.Add("HQDTrafficLights");
			}
			
			if (writeData.Count > 0)
			{
				CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnHQDRoad + trackName);
			}
		}
		
		
		/// <summary>
		/// Variant that strips the prefix: with usePrefixAndName true, "HQDRoadData_Main" writes
		/// "trackExtraPropsHQDTrack_Main".
		/// </summary>
		public static void saveExtraComponentOnHQDRoad(ExtraComponentOnHQDRoad data, string trackName, bool usePrefixAndName)
		{
			if (!usePrefixAndName)
			{
				saveExtraComponentOnHQDRoad(data, trackName);
			}
			else
			{
				string[] trackPreAndName = trackName.Split('_');
				List<string> writeData = new List<string>();
				
				if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackPreAndName[1]))
				{
					CommonStaticData.deleteFile(namePrefixExtraComponentOnHQDRoad + trackPreAndName[1]);
				}
				
				if (data.WantLampsOnHQDTrack)
				{
					writeData.Add("HQDLamps");
				}
				
				if (data.WantPropsOnHQDTrack)
				{
					writeData.Add("HQDProps");
				}
				
				if (data.WantTrafficLightsOnHQDTrack)
				{
					writeData.Add("HQDTrafficLights");
				}
				
				if (writeData.Count > 0)
				{
					CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnHQDRoad + trackPreAndName[1]);
				}
			}
		}
		
		/// <summary>
		/// Race-track version. Lines are written in the order fences, lamp, lightOnLamp, tires; the
		/// readers accept them in any order.
		/// </summary>
		public static void saveExtraComponentOnRaceTrack(ExtraComponentOnRaceTrack data, string trackName)
		{
			List<string> writeData = new List<string>();
			
			if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName))
			{
				CommonStaticData.deleteFile(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
			}
			
			if (data.WantFences)
			{
				writeData.Add("fences");
			}
			
			if (data.WantLamp)
			{
				writeData.Add("lamp");
			}
			
			if (data.WantLightOnLamp)
			{
				writeData.Add("lightOnLamp");
			}
			
			if (data.WantTires)
			{
				writeData.Add("tires");
			}
			
			if (writeData.Count > 0)
			{
				CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
			}
		}
		
		
		/// <summary>
		/// Variant that strips the prefix: with usePrefixAndName true, "trackData_Oval" writes
		/// "trackExtraProps_Oval".
		/// </summary>
		public static void saveExtraComponentOnRaceTrack(ExtraComponentOnRaceTrack data, string trackName, bool usePrefixAndName)
		{
			if (!usePrefixAndName)
			{
				saveExtraComponentOnRaceTrack(data, trackName);
			}
			else
			{
				string[] trackPreNameAndName = trackName.Split('_');
				List<string> writeData = new List<string>();
				
				if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackPreNameAndName[1]))
				{
					CommonStaticData.deleteFile(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackPreNameAndName[1]);
				}
				
				if (data.WantFences)
				{
					writeData.Add("fences");
				}
				
				if (data.WantLamp)
				{
					writeData.Add("lamp");
				}
				
				if (data.WantLightOnLamp)
				{
					writeData.Add("lightOnLamp");
				}
				
				if (data.WantTires)
				{
					writeData.Add("tires");
				}
				
				if (writeData.Count > 0)
				{
					CommonStaticData.saveStringList(writeData, namePrefixExtraComponentOnRedAndYellowRaceTrack + trackPreNameAndName[1]);
				}
			}
		}
		
		
		/// <summary>
		/// Loads a kart track's stored options into UI toggles, using a bare track name. When the
		/// file exists, only toggles whose keyword is present are switched on; the others keep
		/// their previous isOn value. Setting isOn to a new value fires the toggle's onValueChanged
		/// listeners.
		/// </summary>
		public static void setExtraComponentOnKartTrack(UnityEngine.UI.Toggle t_trees, UnityEngine.UI.Toggle t_props, UnityEngine.UI.Toggle t_rail, string trackName)
		{
		     
		    if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackName))
		    {
		        List<string> stringList = new List<string>();
		        stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnKartTrack + trackName);
		        foreach (string line in stringList)
		        {
		            if (line != null)
		            {
		                switch (line)
		                {
		                    case "WantPropsOnKartTrack":
		                        t_props.isOn = true;
		                        break;
		                    case "WantRailOnKartTrack":
		                        t_rail.isOn = true;
		                        break;
		                    case "WantTreesOnKartTrack":
		                        t_trees.isOn = true;
		                        break;
		                    default :
		                        break;
		                }
		            }
		        }
		    }
		    else
            {
                // A missing file switches all three toggles off.
                t_rail.isOn = false;
	            t_props.isOn = false;
	            t_trees.isOn = false;
            }
		}
		
		
		/// <summary>
		/// Same lookup, returning plain bools. trackName may be bare or prefixed, since the text
		/// after the first underscore is used when one exists: "KartTrackData_Ring" and "Ring" both
		/// read "trackExtraPropsKartTrack_Ring". The out values start false, so keywords absent
		/// from the file leave them false.
		/// </summary>
		public static void setExtraComponentOnKartTrack(out bool t_trees, out bool t_props, out bool t_rail, string trackName)
		{
		    t_rail = false;
		    t_props = false;
		    t_trees = false;

		    string[] names = trackName.Split('_');
		    if (names.Length > 1)
		        trackName = names[1];
		    if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackName))
		    {
		        List<string> stringList = new List<string>();
		        
		        stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnKartTrack + trackName);
		        foreach (string line in stringList)
		        {
		            if (line != null)
		            {
		                switch (line)
		                {
		                    case "WantPropsOnKartTrack":
		                        t_props = true;
		                        break;
		                    case "WantRailOnKartTrack":
		                        t_rail = true;
		                        break;
		                    case "WantTreesOnKartTrack":
		                        t_trees = true;
		                        break;
		                    default :
		                        break;
		                }
		            }
		        }
		    }
		    else
            {
                t_rail = false;
	            t_props = false;
	            t_trees = false;
            }
		}
		
		
		/// <summary>
		/// HQD toggle version: keywords in the file switch their toggles on, and the others keep
		/// their state. A missing file switches all three off.
		/// </summary>
		public static void setExtraComponentOnHQDRoad(UnityEngine.UI.Toggle t_lamps, UnityEngine.UI.Toggle t_props, UnityEngine.UI.Toggle t_trafficLights, string trackName)
		{


			 if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackName))
			 {
				 List<string> stringList = new List<string>();
				 stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnHQDRoad + trackName);
				 foreach (string line in stringList)
				 {
				     if (line != null)
				     {
				         switch (line)
				         {
				             case "HQDLamps":
				                 t_lamps.isOn = true;
				                 break;
				             case "HQDProps":
				                 t_props.isOn = true;
				                 break;
				             case "HQDTrafficLights":
				                 t_trafficLights.isOn = true;
				                 break;
				             default :
				                 break;
				         }
				     }
				 }
			 }
			 else
                {
                    t_lamps.isOn = false;
                    t_props.isOn = false;
                    t_trafficLights.isOn = false;
                }
		}
		
		
		/// <summary>
		/// HQD bool version. Like the kart version, it accepts bare or prefixed names, so
		/// "HQDRoadData_Main" and "Main" give the same result.
		/// </summary>
		public static void setExtraComponentOnHQDRoad(out bool t_lamps, out bool t_props, out bool t_trafficLights, string trackName)
		{
		    t_lamps = false;
		    t_props = false;
		    t_trafficLights = false;

		    string[] names = trackName.Split('_');
		    if (names.Length > 1)
		        trackName = names[1];
		    if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackName))
		    {
		        List<string> stringList = new List<string>();
		        stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnHQDRoad + trackName);
		        foreach (string line in stringList)
		        {
		            if (line != null)
		            {
		                switch (line)
		                {
		                    case "HQDLamps":
		                        t_lamps = true;
		                        break;
		                    case "HQDProps":
		                        t_props = true;
		                        break;
		                    case "HQDTrafficLights":
		                        t_trafficLights = true;
		                        break;
		                    default :
		                        break;
		                }
		            }
		        }
		    }
		    else
            {
                t_lamps = false;
	            t_props = false;
	            t_trafficLights = false;
            }
		}
		
		
		/// <summary>
		/// Race-track toggle version. The parameters come in the order lightOnLamps, lamps, fences,
		/// tires; present keywords switch their toggles on, and a missing file switches all four
		/// off.
		/// </summary>
		public static void setExtraComponentOnTrackRace(UnityEngine.UI.Toggle t_lightOnLamps, UnityEngine.UI.Toggle t_lamps, UnityEngine.UI.Toggle t_fences, UnityEngine.UI.Toggle t_tires, string trackName)
		{


			if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName))
			{
				List<string> stringList = new List<string>();
				stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
				foreach (string line in stringList)
				{
					if (line != null)
					{
						switch (line)
						{
							case "fences":
								t_fences.isOn = true;
								break;
							case "tires":
								t_tires.isOn = true;
								break;
							case "lamp":
								t_lamps.isOn = true;
								break;
							case "lightOnLamp":
								t_lightOnLamps.isOn = true;
								break;
							default :
								break;
						}
					}
				}
			}
			else
				{
					t_lamps.isOn = false;
					t_lightOnLamps.isOn = false;
					t_fences.isOn = false;
					t_tires.isOn = false;
				}
		}
		
		
		/// <summary>
		/// Race-track bool version with the same parameter order. A bare name that contains an
		/// underscore is cut too: "My_Oval" reads the file for "Oval".
		/// </summary>
		public static void setExtraComponentOnTrackRace(out bool t_lightOnLamps, out bool t_lamps, out bool t_fences, out bool t_tires, string trackName)
		{
		    t_lamps = false;
		    t_lightOnLamps = false;
		    t_fences = false;
		    t_tires = false;

		    string[] names = trackName.Split('_');
		    if (names.Length > 1)
		        trackName = names[1];
		    if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName))
		    {
		        List<string> stringList = new List<string>();
		        stringList = CommonStaticData.getStringList(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
		        foreach (string line in stringList)
		        {
		            if (line != null)
		            {
		                switch (line)
		                {
		                    case "fences":
		                        t_fences = true;
		                        break;
		                    case "tires":
		                        t_tires = true;
		                        break;
		                    case "lamp":
		                        t_lamps = true;
		                        break;
		                    case "lightOnLamp":
		                        t_lightOnLamps = true;
		                        break;
		                    default :
		                        break;
		                }
		            }
		        }
		    }
		    else
            {
                t_lamps = false;
	            t_lightOnLamps = false;
	            t_fences = false;
	            t_tires = false;
            }
		}
		
		
		/// <summary>
		/// Deletes the part file of a bare-named track, then its extra-component and starting-point
		/// files if they exist. The part file is deleted without a _fileExists check. RailAndRoad
		/// removes only its part file, and Null deletes nothing.
		/// </summary>
		public static void deleteCompleteTracksFiles(TrackTypeAPI type, string trackName)
		{
			Debug.Log("deleteCompleteTracksFiles --> : " + type + " : " + trackName);
			switch (type)
			{
				case TrackTypeAPI.RedAndYellowRaceTrack:
					CommonStaticData.deleteFile(namePrefixRaceTrack + trackName);
					if (CommonStaticData._fileExists(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName))
					{
						CommonStaticData.deleteFile(namePrefixExtraComponentOnRedAndYellowRaceTrack + trackName);
					}
					if (CommonStaticData._fileExists(namePrefixCarStartingPointRaceTrak + trackName))
					{
						CommonStaticData.deleteFile(namePrefixCarStartingPointRaceTrak + trackName);
					}
					break;
				case TrackTypeAPI.SimpleCityRoad:
					CommonStaticData.deleteFile(namePrefixSimpleCityRoad + trackName);
					if (CommonStaticData._fileExists(namePrefixExtraComponentOnSimpleCityRoad + trackName))
					{
						CommonStaticData.deleteFile(namePrefixExtraComponentOnSimpleCityRoad + trackName);
					}
					if (CommonStaticData._fileExists(namePrefixCarStartingPointSimpleCityRoad + trackName))
					{
						CommonStaticData.deleteFile(namePrefixCarStartingPointSimpleCityRoad + trackName);
					}
					break;
				case TrackTypeAPI.HQDRoad:
					CommonStaticData.deleteFile(namePrefixHQDRoad + trackName);
					if (CommonStaticData._fileExists(namePrefixExtraComponentOnHQDRoad + trackName))
					{
						CommonStaticData.deleteFile(namePrefixExtraComponentOnHQDRoad + trackName);
					}
					if (CommonStaticData._fileExists(namePrefixCarStartingPointHQDRoad + trackName))
					{
						CommonStaticData.deleteFile(namePrefixCarStartingPointHQDRoad + trackName);
					}
					break;
				case TrackTypeAPI.KartTrack:
					CommonStaticData.deleteFile(namePrefixKartTrack + trackName);
					if (CommonStaticData._fileExists(namePrefixExtraComponentOnKartTrack + trackName))
					{
						CommonStaticData.deleteFile(namePrefixExtraComponentOnKartTrack + trackName);
					}
					if (CommonStaticData._fileExists(namePrefixCarStartingPointKartTrack + trackName))
					{
						CommonStaticData.deleteFile(namePrefixCarStartingPointKartTrack + trackName);
					}
					break;
				case TrackTypeAPI.RailAndRoad:
					CommonStaticData.deleteFile(namePrefixRailAndRoad + trackName);
					break;
			}
		}
		
		
		
		/// <summary>
		/// Maps a prefix string to its track kind by exact, case-sensitive match against the
		/// constants. ("KartTrackData_", true) and ("KartTrackData", false) both give KartTrack,
		/// but ("KartTrackData", true) gives Null. Any other text, including a null prefix, matches
		/// no case and returns Null.
		/// </summary>
		public static TrackTypeAPI getTrackTypeBasedOnPrefixName(string prefix, bool isWithUnderscoreSign)
		{
			TrackTypeAPI tmpRetVal = TrackTypeAPI.Null;
			
			if (isWithUnderscoreSign)
			{
				switch (prefix)
				{
					case namePrefixHQDRoad:
						tmpRetVal = TrackTypeAPI.HQDRoad;
						break;
					case namePrefixKartTrack:
						tmpRetVal = TrackTypeAPI.KartTrack;
						break;
					case namePrefixRaceTrack:
						tmpRetVal = TrackTypeAPI.RedAndYellowRaceTrack;
						break;
					case namePrefixSimpleCityRoad:
						tmpRetVal = TrackTypeAPI.SimpleCityRoad;
						break;
					case namePrefixRailAndRoad:
						tmpRetVal = TrackTypeAPI.RailAndRoad;
						break;
				}
			}
			else
			{
				switch (prefix)
				{
					case namePrefixHQDRoadNoUnderscore:
						tmpRetVal = TrackTypeAPI.HQDRoad;
						break;
					case namePrefixKartTrackNoUnderscore:
						tmpRetVal = TrackTypeAPI.KartTrack;
						break;
					case namePrefixRaceTrackNoUnderscore:
						tmpRetVal = TrackTypeAPI.RedAndYellowRaceTrack;
						break;
					case namePrefixSimpleCityRoadNoUnderscore:
						tmpRetVal = TrackTypeAPI.SimpleCityRoad;
						break;
					case namePrefixRailAndRoadNoUnderscore:
						tmpRetVal = TrackTypeAPI.RailAndRoad;
						break;
				}
			}
			return tmpRetVal;
		}




	}


}
