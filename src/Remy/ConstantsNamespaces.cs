// Constants namespaces the screens import (using) of which nothing is called.
namespace Remy.Constants { }
namespace AlmeviaTextConstants { }
