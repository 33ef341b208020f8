/*
 * Provides in-game test tooling for sending server protocols, capturing traffic and inspecting
 * player state. BaseTestService is a lazily created singleton whose constructor fills its injected
 * server, player, resource, package, equipment, world and float services. Its methods send
 * protocols, render player data as comma-and-pipe delimited strings, and draw editable DTO fields
 * with GUILayout. The record libraries below derive from BaseRService and each keep one static
 * instance. RequestService and ResponseService collect traffic from system events between
 * StartRecord and StopRecord, and replay runs through BaseTestService.SendAllRequest as a job.
 * CaseLibService moves request lists to and from binary files, and LogService hooks Unity's log
 * callback as soon as its instance exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Assets.Src.SG;
using Assets.Src.SG.System;
using Assets.Src.SG.M.MPlayer;
using Assets.Src.SG.M.MResources;
using Assets.Src.SG.M.MPackages;
using Assets.Src.SG.M.MPackages.Domain;
using Assets.Src.SG.M.MEquip;
using Assets.Src.SG.Server.Enum;
using Assets.Src.SG.Server.Service;
using FF.Unity;
using FF.Worker;
using Assets.Src.SG.Server.DTO;
using TestCenter.Utils;
using FF;
using Hotfix_Lib.SG.M.MBattle.Battle;
using Hotfix_Lib.SG.M.MBattleField;
using Hotfix_Lib.SG.M.MBattle.Framework;
using System.Reflection;    
using System.Text;
using Assets.Src.SG.M.MCommon;
using Assets.Src.SG.M.MGrow;
using TestCenter.InterfaceAuto;
using TestCenter.UIAuto;
namespace TestCenter.Services
{
    /// <summary>
    /// 测试框架基础实现
    /// </summary>
	public class BaseTestService
	{
		/// <summary>
		/// Fields marked Inject stay null until the constructor's InjectMember call fills them, so
		/// every member below reaches them through an instance built by that constructor.
		/// </summary>
		[FF.IOC.Injection.Inject(false)]
		private ServerService mServerService;

		[FF.IOC.Injection.Inject(false)]
		private PlayerRemoteService mPlayerRemoteService;

		[FF.IOC.Injection.Inject(false)]
		private ResourcesService mResourcesService;

		[FF.IOC.Injection.Inject(false)]
		private PackagesService mPackagesService;

		[FF.IOC.Injection.Inject(false)]
		private EquipService mEquipService;

        [FF.IOC.Injection.Inject(false)]
        private WorldRemoteService mWorldRemoteService;

        [FF.IOC.Injection.Inject(false)]
        private PlayerService mPlayerService;

        [FF.IOC.Injection.Inject(false)]
        private FloatService mFloatService;

        /// <summary>
        /// The shared instance is created either by InitService or on the first read of Ins.
        /// </summary>
        private static BaseTestService ins = null;

        public BaseTestService() 
		{
			// Injection runs as part of construction, so the injected services are usable as soon
			// as the constructor returns.
			SGContext.Ins.GlobalInjector.InjectMember<BaseTestService>(this);
		}
        
		public static void InitService()
		{
			// This replaces any existing instance, so calling it again builds and injects a fresh
			// one.
			ins = new BaseTestService();
		}

		public static BaseTestService Ins
		{
			get
			{
				// The instance is created on first access when none exists yet.
				if (ins.IsNull())
				{
					InitService();
				}
				return ins;
			}
		}

        #region 连招功能代码

        public void Float(string msg)
        {
            mFloatService.Float(msg);
        }

        /// <summary>
        /// Queries world places around the single origin position (col 0, row 0) with the fixed
        /// arguments 400 and 400. It waits for the reply and then, on success only, reports a
        /// filtered list. A failed call produces no output.
        /// </summary>
        public IEnumerator<Yieldable> GetWorldInfo() 
        {
                  var positionListDTO = new PositionListDTO();
                  List<PositionDTO> positionList = new List<PositionDTO>();
                  var point = new PositionDTO();
                  point.col = 0;
                  point.row = 0;
                  positionList.Add(point);
                  positionListDTO.values = positionList;

                  var getPlacesResult = mWorldRemoteService.GetPlaces(400, 400, positionListDTO);
                  // Yielding the result suspends this job until the remote call completes, so
                  // Succeed and Response are only read after the reply arrives.
                  yield return getPlacesResult;
                  if (getPlacesResult.Succeed)
                  {
                      var placesList = getPlacesResult.Response.GetBody<PlaceListDTO>();

                      var sb = new System.Text.StringBuilder();

                      foreach (var item in placesList.places)
                      {
                          // Only places with placeType equal to 2 and a level above 23 are
                          // written. For example, level 24 passes and level 23 does not. Each kept
                          // place becomes one line of underscore-joined fields.
                          if (item.placeType == 2 && item.level > 23)
                          {
                              sb.Append(
                                  string.Format("{0}_{1}_{2}_{3}_{4}_{5}\n",
                                  item.col,
                                  item.row,
                                  item.placeType,
                                  item.level, 
                                  item.itemID, 
                                  item.name
                                 ));
                          }
                      }

                      // The same text is sent to the web endpoint and also logged as an error, so
                      // LogService stores it as the last error and records it while recording is
                      // on.
                      LogService.Ins.SendToWeb(sb.ToString());

                      Debug.LogError(sb.ToString());
                      Debug.LogWarning("成功保存");
                  }
        }

        /// <summary>
        /// 执行指定路径的文本文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="repeatTime"></param>
        /// <param name="resultCode"></param>
        /// <returns></returns>
        public string RunRequestFile(string filePath, string repeatTime,out int resultCode)
        {
            // Loading the file and parsing the repeat count happen synchronously inside the try. A
            // missing file, a bad file or a non-numeric count returns the exception text together
            // with FAIL. The sends themselves are only started as a job, so "Finish" and SUCCESS
            // mean the job began, not that any request succeeded.
            try
            {
                List<TRequest> requestList = CaseLibService.Ins.LoadRequestsFromFile(filePath);
                // For example, "3" gives three rounds, while "abc" throws a FormatException that
                // is caught below.
                var time = Convert.ToInt32(repeatTime);
                this._SendAll(time, requestList).RunAsJob();
            }
            catch(Exception ex)
            {
                resultCode = ResultCode.FAIL;
                return ex.ToString();
            }


            resultCode = ResultCode.SUCCESS;
            return "Finish";
        }

        /// <summary>
        /// 执行保存的协议
        /// </summary>
        /// <param name="repeatTime"></param>
        /// <returns></returns>
        public IEnumerator<Yieldable> _SendAll(int repeatTime,List<TRequest> requestList)
        {
            // Each round waits for the previous round's job to finish, so rounds never overlap. A
            // count of zero or less sends nothing.
            for (int i = 0; i < repeatTime; i++)
            {
                yield return JobCenter.Ins.RunJob(SendAllRequest(requestList));
            }
        }
        
        /// <summary>
        /// Parses a command line of whitespace-separated tokens. A token without an underscore is
        /// the protocol number, and the last such token wins. Any other token is type_value. For
        /// example, "1001 int_5 bool_true string_abc" gives protocol 1001 with the parameters [5,
        /// true, "abc"]. If no protocol token is present, the protocol stays 0.
        /// </summary>
        public void SendSimpleRequest(string codeStr)
        {
            // Split with no arguments splits on whitespace, and repeated spaces yield empty tokens
            // that the blank check skips.
            var strArray = codeStr.Split();
            var protocol = 0;
            var paramsList = new List<object>();
            foreach (var item in strArray)
            {
                if (item.IsBlank())
                {
                    continue;
                }
                if (item.IndexOf('_') == -1)
                {
                    protocol = Convert.ToInt32(item);
                    continue;
                }
                var arr = item.Split('_');
                var typeStr = arr[0];
                // Only the text between the first and second underscore is kept, so "string_a_b"
                // yields "a".
                var str = arr[1];
                if (typeStr == "int")
                {
                    paramsList.Add(Convert.ToInt32(str));
                    continue;

                }
                else if (typeStr == "bool")
                {
                    paramsList.Add(Convert.ToBoolean(str));
                    continue;
                }
                else if (typeStr == "string")
                {
                    paramsList.Add(str);
                    continue;
                }
                else if (typeStr == "long")
                {
                    paramsList.Add(Convert.ToInt64(str));
                    continue;
                }
                else
                {
                    // An unknown type prefix throws before anything is sent, so a partly parsed
                    // line never reaches the server.
                    throw new Exception("参数格式错误");
                }
            }
            CallProtocol(protocol, paramsList);
        }

        /// <summary>
        /// 普通的调用协议
        /// </summary>
        /// <param name="protocol"></param>
        /// <param name="paramList"></param>
        /// <returns></returns>
        public ServerService.ServerResult CallProtocol(int protocol , List<object>paramList)
        {
           // Returns the ServerResult from Send directly, without waiting on it.
           return mServerService.Send(protocol, paramList);
        }

        /// <summary>
        /// 获取玩家的信息
        /// </summary>
        /// <returns></returns>
        public string GetPlayerInfo()
        {
            // Produces "EXP,<value>|", which follows the same name-comma-value-pipe layout as the
            // other Get methods.
            StringBuilder sb = new StringBuilder();
            sb.Append("EXP");
            sb.Append(",");
            sb.Append(Ins.mPlayerService.Player.Exp.ToString());
            sb.Append("|");
            return sb.ToString();
        }

        public string GetResMax(ResourcesType t)
        {
            // Returns the resource's MaxNumber as text.
            return Ins.mResourcesService.GetResource(t).MaxNumber.ToString();
        }

        /// <summary>
        /// 获取玩家的资源信息
        /// </summary>
        /// <returns>以"|"分割不同资源，以","进行资源名字和资源个数的分割。例如："黄金, 1000|木头, 5000"</returns>
        public string GetResInfo()
        {
            StringBuilder sb = new StringBuilder();
            // Walks resList in its fixed order, and every entry, including the last, ends with
            // "|".
            foreach (var v in resList)
            {
                sb.Append(v.GetName());
                sb.Append(",");
                sb.Append(Ins.mResourcesService.GetResourceNum(v));
                sb.Append("|");
            }
            return sb.ToString();
        }
        /// <summary>
        /// Fixes the set and order of resource types that GetResInfo reports; adding a type here
        /// adds it to that output.
        /// </summary>
        public static List<ResourcesType> resList = new List<ResourcesType>()
        {
             ResourcesType.GOLD,
             ResourcesType.IRON ,
             ResourcesType.WOOD ,
             ResourcesType.FOOD ,
             ResourcesType.SILVER ,
             ResourcesType.SYCEE ,
             ResourcesType.BOOM ,
             ResourcesType.CONTRIBUTIONS ,
             ResourcesType.ENERGY ,
             ResourcesType.PRESTIGE , 
             ResourcesType.COLISEUM_SCORE
        };


        /// <summary>
        /// 获取玩家的装备信息
        /// </summary>
        /// <returns></returns>
        public string GetEquipInfo()
        {
            // Counts storage equipment by the key "name_itemID". For example, two items with the
            // same name and ID give "name_id,2|". Output order follows dictionary enumeration, not
            // storage order.
            Dictionary<string,int> dic = new Dictionary<string, int>();
            foreach (var v in Ins.mEquipService.StorageEquipList)
            {
                var k = string.Format("{0}_{1}",v.Name,v.ItemID.ToString());
                if (!dic.ContainsKey(k))
                {
                    dic.Add(k, 1);
                    continue;
                }
                dic[k]++;
            }

            StringBuilder sb = new StringBuilder();
            foreach (var v in dic)
            {
                sb.Append(v.Key);
                sb.Append(",");
                sb.Append(v.Value);
                sb.Append("|");
            }
            return sb.ToString();
        }

        /// <summary>
        /// 获取玩家的FPS信息
        /// </summary>
        /// <returns></returns>
        public float GetFPS()
        {
            // Reads the static fps value kept by ShowFPS.
            return ShowFPS.fps;
        }

        /// <summary>
        /// 获取玩家的物品和装备信息
        /// </summary>
        /// <returns></returns>
        public string GetPackageInfo()
        {
            StringBuilder sb = new StringBuilder();
            // Joins package, chip and material goods in that order, writing each as
            // "name_id,number|". The equipment summary from GetEquipInfo is appended at the end.
            var list = Ins.mPackagesService.GetGoodsList(GoodsSpaceType.PACKAGES);
            list.AddRange(Ins.mPackagesService.GetGoodsList(GoodsSpaceType.CHIP));
            list.AddRange(Ins.mPackagesService.GetGoodsList(GoodsSpaceType.MATERIAL));
            foreach (var v in list)
            {
                sb.Append(v.Name);
                sb.Append("_");
                sb.Append(v.ItemID);
                sb.Append(",");
                sb.Append(v.Number);
                sb.Append("|");
            }
            return sb.ToString() + GetEquipInfo();
        }

        /// <summary>
        /// 清理背包
        /// </summary>
        public void ClearPackage()
        {
            // Each package item is sent to TestModify with mode 2, the same mode DelRes uses, and
            // with its full current number.
            foreach (var v in Ins.mPackagesService.GetGoodsList(GoodsSpaceType.PACKAGES))
            {
                Ins.mPlayerRemoteService.TestModify(v.ItemID, 2, v.Number);
            }
        }

        /// <summary>
        /// 添加资源
        /// </summary>
        /// <param name="id"></param>
        /// <param name="num"></param>
        public void AddRes(int id ,int num)
        {
            // Mode 1 here is the mode AddRes uses, while DelRes and ClearPackage use mode 2.
            Ins.mPlayerRemoteService.TestModify(id, 1, num);
        }
         
        /// <summary>
        /// 减少资源
        /// </summary>
        /// <param name="id"></param>
        /// <param name="num"></param>
        public void DelRes(int id, int num)
        {
            Ins.mPlayerRemoteService.TestModify(id, 2, num);
        }

        public void TestModify()
        {
            // Sends one fixed item ID and amount with mode 2, the same mode DelRes uses.
            Ins.mPlayerRemoteService.TestModify(1055150001, 2, 55);
           
        }


        #endregion



        #region 接口自动化测试


        public ServerService.ServerResult SendRequest(TRequest r)
        {
          // Used by both InterfaceService.Send and RequestService.Send, so both replay paths end
          // in the same ServerService.Send call.
          return Ins.mServerService.Send(r.protocol, r.paramList);
        }

        /// <summary>
        /// 发送所有的协议
        /// </summary>
        /// <returns></returns>
         public IEnumerator<Yieldable> SendAllRequest(List<TRequest> requestList)
        {
            // Each request is sent and then one frame is yielded, so the sends spread across
            // frames. Results are never awaited or checked. An empty list just posts the
            // completion message.
            foreach (var v in requestList)
            {
                 Ins.mServerService.Send(v.protocol, v.paramList);
                 yield return null;
            }
            MsgCenter.AddMsg("本轮执行完毕");
        }

        public IEnumerator<Yieldable> SendAllInterface()
        {
            // Runs one iteration per stored interface entry and yields a frame after each one. The
            // completion message is posted after the last entry.
            foreach (var v in InterfaceService.Ins.getAll())
            {
                BattlePortParam param = new BattlePortParam();
                param.Protocol = 1131;
                param.UUReq = "nkqh";
                param.Params.Add("25650001");
                param.Params.Add("true");
                BattlePort bp = new BattlePort(BattleServiceFactory.Ins.BattleService, param);

                var pDto = PlaceServiceFactory.Ins.placeService.GetPlace(new POSDTO(5,6));
                var result = new ServerService.ServerResult(ServerService.STATUS.SUCCEED, null);
                     
                GrowingIOService.Ins.TrackBattlePort(bp, null, null, false);
                
                yield return null;
            }
            MsgCenter.AddMsg("本轮执行完毕");
        }

        #endregion

        #region 工具方法
        public static IEnumerator TestWebIsWorking()
        {
            // The check URL is built from LogService.webTarget, so StartToSend also changes which
            // server this probe hits.
            var url = "http://" + LogService.webTarget + "/interface/check";

            var www = new WWW(url);

            Debug.LogWarning("开始测试Web服务器是否正常工作");

            yield return www;


            // A blank reply counts as failure and clears InterfaceService.isWorking. This method
            // only ever sets the flag to false.
            if (www.text.IsBlank())
            {
                Debug.LogError("Web服务器未启动，或者状态异常！");
                InterfaceService.isWorking = false;
                
            }
            else
            {
                Debug.LogWarning("Web服务状态正常");
            }
        }


        /// <summary>
        /// 获取UTC - 1970.1.1 0:0:0之间的差值 单位秒
        /// </summary>
        /// <returns></returns>
        public static string GetTimeStamp()
        {
            var utc = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds;
            // TotalSeconds is fractional, and Convert.ToInt64 rounds to the nearest whole number
            // with ties going to even rather than truncating. For example, 1.5 becomes 2.
            return Convert.ToInt64(utc).ToString();
        }

        /// <summary>
        /// 尝试解析基础类型，并显示
        /// </summary>
        /// <param name="field"></param>
        public void ParseBaseType(object field, FieldInfo fieldInfo = null, object dto = null, object aList = null, int index = 0) 
        {
            // Draws one horizontal row holding a type label and a text field, so it must run
            // inside OnGUI. Text that fails TryParse leaves the old value in place. Every path,
            // including the unsupported-type early return, calls EndHorizontal to match
            // BeginHorizontal.
            GUILayout.BeginHorizontal();
            var type = field.GetType();
            if (type == typeof(string))
            {
                GUILayout.Label("String", GUILayout.Width(35));
                
                // Strings take the edited text directly, with no parsing.
                field = GUILayout.TextField(field.ToString());
            }
            else if (type == typeof(short))
            {
                GUILayout.Label("Short", GUILayout.Width(35));
                short value;
                if (short.TryParse(GUILayout.TextField(field.ToString()), out value)) field = value;
            }
            else if (type == typeof(int))
            {
                GUILayout.Label("Int", GUILayout.Width(35));
                
                int value;
                if (int.TryParse(GUILayout.TextField(field.ToString()), out value)) field = value;
            }
            else if (type == typeof(long))
            {
                GUILayout.Label("Long", GUILayout.Width(35));
                long value;
                if (long.TryParse(GUILayout.TextField(field.ToString()), out value)) field = value;
            }
            else if (type == typeof(bool))
            {
                GUILayout.Label("Bool", GUILayout.Width(35));
                bool value;
                if (bool.TryParse(GUILayout.TextField(field.ToString()), out value)) field = value;
            }
            else
            {
                GUILayout.Label("type can not parse,type is " + type.Name);
                GUILayout.EndHorizontal();
                return;
            }

            // The new value is written back to the DTO field only when both fieldInfo and dto are
            // given. ParseDTO passes these for plain fields and passes the list and index for list
            // elements instead.
            if (fieldInfo != null && dto != null)
            {
                fieldInfo.SetValue(dto, field);
            }

            if (aList != null) 
                   {
                       // The list slot is replaced by RemoveAt followed by Insert through
                       // reflection, so this works on any runtime list type that has those
                       // methods. The index must lie within the list.
                       var removeMethod = aList.GetType().GetMethod("RemoveAt");
                       removeMethod.Invoke(aList, new object[]{index});
                       var addMethod = aList.GetType().GetMethod("Insert");
                       addMethod.Invoke(aList, new object[] { index, field });
                   }

             
            GUILayout.EndHorizontal();

        }

        public void ParseDTO(DTO dto)
        {
            // Walks the DTO's public fields. Null values are skipped, nested DTOs are drawn
            // recursively, and generic-typed values are treated as IList. All remaining fields go
            // to ParseBaseType with their FieldInfo so that edits are written back.
            foreach (var field in dto.GetType().GetFields())
            {
                var value = field.GetValue(dto);
                if (value == null)
                {
                    continue;
                }
                GUILayout.Label(field.Name);
                if (value is DTO)
                {
                    ParseDTO((DTO)value);
                   
                    continue;
                }
                else if (value.GetType().IsGenericType) // value is IList VALUE为数组时
                {

                    var list = (IList)value;
                    // Elements are visited from last to first, so they appear on screen in reverse
                    // order.
                    for(int i = list.Count - 1; i >= 0 ; i--)
                    {
                        if (list[i] is DTO)
                        {
                            GUILayout.Label(list[i].ToString());
                            ParseDTO((DTO)list[i]);
                            continue;
                        }
                        // Value types and strings get an editable row that writes back into the
                        // list slot. Value types other than the five handled there show the "can
                        // not parse" label.
                        if (list[i].GetType().IsValueType || list[i].GetType() == typeof(string))
                        {
                            ParseBaseType(list[i], null, null, value, i);
                            continue;
                        }
                        GUILayout.Label("List里边有不能解析的类型" + list[i].ToString());
                    }
                    continue;
                }
                this.ParseBaseType(value, field, dto);
            }
        }

        #endregion
    }

    /// <summary>
    /// 协议库服务类
    /// </summary>
    public class CaseLibService : BaseRService<string>
    {
        /// <summary>
        /// Directory that SearchCaseFiles scans for case files.
        /// </summary>
        public string caseLibDir = "C:\\VSTest";
        private static CaseLibService ins = new CaseLibService();

        private CaseLibService() { }

        public static CaseLibService Ins
        {
            get
            {
                return ins;
            }
        }

        /// <summary>
        /// 将所有的请求保存到某个文件
        /// </summary>
        /// <param name="fileName"></param>
        public void SaveRequestsToFile(String fileName)
        {
            using Stream fstream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite);
            // The whole InterfaceService list is serialized with BinaryFormatter, and
            // FileMode.Create overwrites any existing file.
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(fstream, InterfaceService.Ins.getAll());
            fstream.Close();

            Debug.LogWarning("成功保存" + fileName);
        }

        /// <summary>
        /// 从某个文件读取协议
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        
        public  List<TRequest> LoadRequestsFromFile(string fileName)
        {
            // FileMode.Open throws when the file is missing. The deserialized object is cast to
            // List<TRequest>, so a file holding any other type throws at the cast.
            List<TRequest> requestList = null;
            using Stream fstream = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
            BinaryFormatter bFormatter = new BinaryFormatter();
            requestList = (List<TRequest>)bFormatter.Deserialize(fstream);
            fstream.Close();
            Debug.LogWarning("成功读取" + fileName);
            return requestList;

        }

        /// <summary>
        /// 加载协议库中的所有协议
        /// </summary>
        public void LoadAll()
        {
            // All files are read before ResetFrom runs, so one failing file throws and leaves the
            // InterfaceService contents unchanged.
            var requestList = new List<TRequest>();
            foreach (var v in GetCaseFiles())
            {
                requestList.AddRange(LoadRequestsFromFile(v));
            }
            InterfaceService.Ins.ResetFrom(requestList);
            Debug.LogWarning("成功加载全部文件");
        }

        /// <summary>
        /// 获取目录下所有文件
        /// </summary>
        /// <returns></returns>
        public List<string> GetCaseFiles()
        {
           // Returns whatever SearchCaseFiles last stored; the list is empty until that method has
           // run.
           return  getAll();
        }

        /// <summary>
        /// 搜索协议库目录
        /// </summary>
        public void SearchCaseFiles()
        {
            // Directory.GetFiles returns full paths of top-level files only, without
            // subdirectories, and Clear first drops any earlier scan.
            Clear();
            AddRange(new List<string>(Directory.GetFiles(caseLibDir)));
        }
        /// <summary>
        /// Recording is not offered for the case library, so both record calls throw.
        /// </summary>
        public override void StartRecord()
        {
            throw new NotSupportedException();
        }

        public override void StopRecord()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// 接口库
    /// </summary>
    public class InterfaceService : BaseRService<TRequest>
    {
        private static InterfaceService ins = new InterfaceService();
        /// <summary>
        /// Set to false by TestWebIsWorking when the web check fails.
        /// </summary>
        public static bool isWorking = false;
       
        private InterfaceService() { }

        public static InterfaceService Ins
        {
            get
            {
                return ins;
            }
        }

        public void SendAll() 
        {
            // Starts SendAllInterface as a job and returns at once.
            BaseTestService.Ins.SendAllInterface().RunAsJob();
        }

        public ServerService.ServerResult Send(TRequest r)
        {
           return BaseTestService.Ins.SendRequest(r);
        }

        public override void StartRecord()
        {
            throw new NotSupportedException();
        }

        public override void StopRecord()
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Holds the last error message and stack trace seen by LogService.HandleLog; Clear resets both
    /// to empty.
    /// </summary>
    internal class LogData 
    {
        public static void Clear()
        {
            errorLog = string.Empty;
            errorTrace = string.Empty;
        }
        public static string errorLog = string.Empty;
        public static string errorTrace = string.Empty;
    }

    /// <summary>
    /// 日志服务
    /// </summary>
    public class LogService : BaseRService<string>
    {
        /// <summary>
        /// Controls whether warnings are forwarded to the web, while webTarget is the host used for
        /// both the forward and the check request.
        /// </summary>
        public static bool F_SendToWeb = false;

        public static string webTarget = "localhost";

        private static LogService ins = new LogService();

        private LogService()
        {
            // The log hook is attached when the static instance is created and is never removed,
            // so errors are tracked for the rest of the run.
            Application.logMessageReceived += HandleLog;
        }
        public static LogService Ins
        {
            get
            {
                return ins;
            }
        }

        public void StartToSend(string target)
        {
            webTarget = target;
            // The target is stored before forwarding is switched on, so the first forwarded
            // warning already uses the new host.
            F_SendToWeb = true;
        }

        public void StopToSend() 
        {
            F_SendToWeb = false;
        }

        void HandleLog(string log, string trace, LogType type)
        {
            // Errors and exceptions always update LogData. While recording, the message and the
            // trace are appended as two consecutive entries.
            if (type.Equals(LogType.Error) || type.Equals(LogType.Exception))
            {
                if (F_Record)
                {
                    Ins.Add(log);
                    Ins.Add(trace);
                }
                LogData.errorLog = log;
                LogData.errorTrace = trace;
            }

            // Only warnings are forwarded, and only while F_SendToWeb is set.
            if (F_SendToWeb && type.Equals(LogType.Warning))
            {
                SendToWeb(log);
            }
        }

        public void SendToWeb(string log) 
        {
            var wwwForm = new WWWForm();
            wwwForm.AddField("data", log);
            // Posts the text as the form field "data" to a fixed port and path on webTarget. The
            // request is started and never waited on or read.
            new WWW("http://" + webTarget + ":8080/BattleData", wwwForm);
        }
        

        public override void StartRecord()
        {
            MsgCenter.AddMsg("Start to record Log");
            // F_Record is the inherited flag that HandleLog checks before storing entries.
            F_Record = true;
        }

        public override void StopRecord()
        {
            MsgCenter.AddMsg("Stop to record Log");
            F_Record = false;
        }
    }

    /// <summary>
    /// 游戏请求信息库
    /// </summary>
    public class RequestService : BaseRService<TRequest>
    {
        private static RequestService ins = new RequestService();

        public int repeatTime;

        public bool filterRequest;

        public List<int> filterList;

        private RequestService():base()
        {
            // Defaults to one replay round, with filtering on and two protocol numbers in the
            // filter list.
            repeatTime = 1;
            filterRequest = true;
            filterList = new List<int> { 100501, 110703 };
        }

        public static RequestService Ins
        {
            get
            {
                return ins;
            }
        }

        public void PrintAllRequests()
        {

            // This local list of four protocols hides the filterList field, and requests with
            // these protocols are left out of the printout.
            var filterList = new List<int> { 100501, 110703,100106,100107 }; 
            string requestsStr = string.Empty;
            foreach (var v in getAll())
            {
                if (filterList.Contains(v.protocol))
                {
                    continue;
                }
                string protocol = v.protocol.ToString();
                // A request with no parameter list prints as None.
                string paramsStr = "None";
                if (v.paramList != null)
                {
                    var paramList = new List<string>();
                    var vList = v.paramList;
                    for (int i = 0; i < vList.Count; i++)
                    {

                        var o = vList[i];
                        var type = o.GetType();
                        // DTOs are checked first and are written as their JsonUtility JSON
                        // together with the type name.
                        if (vList[i] is DTO) {
                            paramList.Add(string.Format("Dto('{0}',\"{1}\")", JsonUtility.ToJson(o), type.Name));
                            continue;
                        }

                        if (type == typeof(string))
                        {
                            paramList.Add(string.Format("String(\"{0}\")", o.ToString()));
                            continue;
                        }
                        
                        if (type == typeof(short))
                        {
                            paramList.Add(string.Format("Short({0})", o.ToString()));
                            continue;
                        }

                        if (type == typeof(int))
                        {
                            paramList.Add(string.Format("Int({0})", o.ToString()));
                            continue;
                        }

                        if (type == typeof(long))
                        {
                            paramList.Add(string.Format("Long({0})", o.ToString()));
                            continue;
                        }

                        if (type == typeof(bool))
                        {
                            paramList.Add(string.Format("Bool({0})", o.ToString()));
                            continue;
                        }
                        // Parameters of any other type log an error and are left out of the
                        // printed list.
                        Debug.LogError("error");
                    }
                    // For example, a request with protocol 2001 and parameters [5, "a"] prints as
                    // d.call_protocol(2001, [Int(5), String("a")]).
                    paramsStr = string.Format("[{0}]", string.Join(", ", paramList.ToArray()));
                }

                // When GameInfo.actionInfo has a description for the protocol, it is appended as a
                // trailing # note.
                if (GameInfo.actionInfo.ContainsKey(v.protocol))
                {
                    var actionDesc = GameInfo.actionInfo[v.protocol];
                    requestsStr += string.Format(@"d.call_protocol({0}, {1})  # {2}" + "\n", protocol, paramsStr, actionDesc);
                }
                else
                {
                    requestsStr += string.Format(@"d.call_protocol({0}, {1})" + "\n", protocol, paramsStr);
                }
             }
            // Printed as one error log, so HandleLog also stores it as the last error.
            Debug.LogError(requestsStr);
        }

        public void SendAll() 
        {
            this._SendAll().RunAsJob();
        }

       /// <summary>
       /// Each round re-reads the current list and waits for the previous round to finish. "Finish"
       /// is posted once all rounds are done.
       /// </summary>
       public IEnumerator<Yieldable> _SendAll()
       {
           for (int i = 0; i < repeatTime; i++)
           {
               var requestList = Ins.getAll();
               yield return JobCenter.Ins.RunJob(BaseTestService.Ins.SendAllRequest(requestList));
           }
           MsgCenter.AddMsg("Finish");
       }

        public ServerService.ServerResult Send(TRequest r)
        {
            return BaseTestService.Ins.SendRequest(r);
        }

        public override void StartRecord()
        {
            MsgCenter.AddMsg("Start to record Request");
            F_Record = true;
            // Recording means subscribing OnRequest to the system request event, so every request
            // sent afterward is captured until StopRecord runs.
            EventHelper.Ins.Get<SystemEventGroup>().onRequest.AddHandler(OnRequest, 0);
        }

        private void OnRequest(ServerService ss, Request req)
        {
            IList<object> paramList = null;
            // Blank parameter lists are stored as null, which PrintAllRequests then prints as
            // None.
            if (req.ParamList.IsNotBlank())
            {
                paramList = req.ParamList;
            }

            Add(new TRequest(req.Protocol, paramList));
        }

        public override void StopRecord()
        {
            MsgCenter.AddMsg("Stop to record Request");
            F_Record = false;
            // Unsubscribing stops capture, and the requests collected so far are kept.
            EventHelper.Ins.Get<SystemEventGroup>().onRequest.RemoveHandler(OnRequest);
        }
    }
    
    /// <summary>
    /// 游戏响应信息库
    /// </summary>
    public class ResponseService : BaseRService<TResponse>
    {
        private static ResponseService ins = new ResponseService();
        

        private ResponseService() { }

        public static ResponseService Ins
        {
            get
            {
                return ins;
            }
        }

        public override void StartRecord()
        {
            MsgCenter.AddMsg("Start to record Response");
            F_Record = true;
            // From here on, every response raised through onResponse is stored.
            EventHelper.Ins.Get<SystemEventGroup>().onResponse.AddHandler(OnResponse, 0);
        }

        private void OnResponse(ServerService ss, Response res)
        {
            // Each stored entry keeps the response ID, protocol, result code and body.
            var tRes = new TResponse(res.ID, res.Protocol, res.ResultCode, res.Body);
            Add(tRes);
        }


        public override void StopRecord()
        {
            MsgCenter.AddMsg("Stop to record Response");
            F_Record = false;
            // Unsubscribing stops capture, and the responses collected so far are kept.
            EventHelper.Ins.Get<SystemEventGroup>().onResponse.RemoveHandler(OnResponse);
        }
    }
}
