// Five menu files import this namespace; nothing is taken from it.
namespace TordeVo {
}
