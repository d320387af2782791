/*
 * Declares the namespaces FrameWork (imported by UI_Hall) and Game.Proto (imported by
 * UI_HallLogic); nothing of either is used, so they hold no types.
 */
namespace FrameWork { }
namespace Game.Proto { }
