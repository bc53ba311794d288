// Namespaces the Input files import (EditorElement, TagElement, TagTextElement,
// TagRemoveButtonElement, HeaderFormatElement, C1CheckList); the types they use are all in
// C1.Win.Input, so these hold none.
namespace C1.Win.Input.Internal { }
namespace C1.Win.Input.C1Resources { }
namespace C1.Win.Input.Design { }
