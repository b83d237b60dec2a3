/*
 * A ScriptableObject asset, creatable from the Game Data menu, that exposes its three
 * Inspector-assigned settings objects for injection by their own types.
 */
using Survival.Drag;
using Survival.MapEvents;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Installers
{
    [CreateAssetMenu(menuName = "Game Data/GameDataInstaller", fileName = "GameDataInstaller")]
    public class GameDataInstaller : ScriptableObjectInstaller
    {
        [SerializeField] private Items _items = default;
        [SerializeField] private ExtendableBackpackSettings _settings;
        
        [Header("-----Map-----")]
        [SerializeField] private LocationEventsSetting _eventsSetting;

        public override void InstallBindings()
        {
            // Each asset is bound as the instance itself, so every consumer receives the same
            // object.
            Container.BindInstance(_items);
            Container.BindInstance(_eventsSetting);
            Container.BindInstance(_settings);
        }
    }
}
