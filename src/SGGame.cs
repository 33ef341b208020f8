/*
 * Starts a client session. Launch builds an SGGame on a server connection, registers its own
 * services and helper services in the global injector, and then logs in. A relaunch first
 * unsubscribes the previous instance's handler. Replies raised on the onResponse event reach
 * OnResponse, which loads a PlayerDTO body into the player, resources, packages and equipment
 * services, and a PlaceListDTO body into the shared PlaceService.
 */
using System.Collections.Generic;
using Assets.Src.SG.M.MCommon;
using Assets.Src.SG.M.MEquip;
using Assets.Src.SG.M.MPackages;
using Assets.Src.SG.M.MPlayer;
using Assets.Src.SG.M.MResources;
using Assets.Src.SG.Net;
using Assets.Src.SG.Server.DTO;
using Assets.Src.SG.Server.Service;
using Assets.Src.SG.System;
using FF.Event;
using FF.IOC.Injection;
using Hotfix_Lib.SG.M.MBattleField;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏入口：创建并注册各服务，连上服务器并登录。玩家数据只来自服务器的回复
/// </summary>
public class SGGame
{
    public static SGGame Ins { get; private set; }

    private ServerService mServerService;
    private PlayerService mPlayerService = new PlayerService();
    private ResourcesService mResourcesService = new ResourcesService();
    private PackagesService mPackagesService = new PackagesService();
    private EquipService mEquipService = new EquipService();
    /// <summary>
    /// Kept so that Launch can pass the exact delegate registered in the constructor to
    /// RemoveHandler.
    /// </summary>
    private Handler<ServerService, Response> mOnResponse;

    /// <summary>
    /// 在给定的连接上启动游戏并登录；再次启动时先撤下上一局的监听
    /// </summary>
    public static SGGame Launch(IServerConnection connection)
    {
        // Without this, the earlier instance's OnResponse would stay registered and keep loading
        // replies into its own services.
        if (Ins != null)
        {
            EventHelper.Ins.Get<SystemEventGroup>().onResponse.RemoveHandler(Ins.mOnResponse);
        }
        Ins = new SGGame(connection);
        Ins.Login();
        return Ins;
    }

    private SGGame(IServerConnection connection)
    {
        mServerService = new ServerService(connection);
        var playerRemoteService = new PlayerRemoteService();
        var worldRemoteService = new WorldRemoteService();

        // InjectMember runs only after every Register call, so the remote services' members can be
        // resolved from any service registered here.
        Injector injector = SGContext.Ins.GlobalInjector;
        injector.Register(mServerService);
        injector.Register(playerRemoteService);
        injector.Register(worldRemoteService);
        injector.Register(mPlayerService);
        injector.Register(mResourcesService);
        injector.Register(mPackagesService);
        injector.Register(mEquipService);
        injector.Register(new FloatService());
        injector.InjectMember(playerRemoteService);
        injector.InjectMember(worldRemoteService);

        // PlaceService is a process-wide singleton that outlives SGGame instances, so Load(null)
        // clears places left over from a previous launch.
        PlaceServiceFactory.Ins.placeService.Load(null);
        mOnResponse = OnResponse;
        EventHelper.Ins.Get<SystemEventGroup>().onResponse.AddHandler(mOnResponse, 100);
    }

    /// <summary>
    /// 回到登录页：重新加载游戏场景，场景启动游戏并重新登录
    /// </summary>
    public void Restart()
    {
        Debug.Log("返回登录页");
        SceneManager.LoadScene(0);
    }

    private void Login()
    {
        var result = mServerService.Send(GameInfo.LOGIN, new List<object>());
        if (result.Succeed && result.Response.ResultCode == Response.SUCCESS)
        {
            Debug.Log("登录成功: " + mPlayerService.Player.Name);
        }
        else
        {
            // Response can be null when the send fails, so it is checked before ResultCode is
            // read.
            Debug.LogError("登录失败: " + (result.Response == null ? "无回复" : result.Response.ResultCode.ToString()));
        }
    }

    /// <summary>
    /// 客户端自己的监听：回复带PlayerDTO时重载玩家数据，带PlaceListDTO时记下地块
    /// </summary>
    private void OnResponse(ServerService ss, Response res)
    {
        if (res.Body is PlayerDTO)
        {
            Load((PlayerDTO)res.Body);
        }
        else if (res.Body is PlaceListDTO)
        {
            PlaceServiceFactory.Ins.placeService.Load((PlaceListDTO)res.Body);
        }
    }

    /// <summary>
    /// One PlayerDTO refreshes all four services together, so player, resources, packages and
    /// equipment stay in step.
    /// </summary>
    private void Load(PlayerDTO dto)
    {
        mPlayerService.Load(dto);
        mResourcesService.Load(dto);
        mPackagesService.Load(dto);
        mEquipService.Load(dto);
    }
}
