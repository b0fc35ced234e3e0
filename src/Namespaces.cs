// Imported by the game's scripts (ASM: Box, DailyVIPButt; ZallaDexUI: NewAtvice, P7AHUD; P7: P7AHUD) but nothing of them is used; a namespace exists only with a type in it.
namespace ASM { class Imported {} }
namespace ZallaDexUI { class Imported {} }
namespace P7 { class Imported {} }
