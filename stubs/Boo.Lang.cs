// Stand-in for the Boo.Lang namespace that some scripts import and never use: a namespace with no
// type, compiled with the scripts because an empty namespace is not seen from another assembly.
namespace Boo.Lang {
}
