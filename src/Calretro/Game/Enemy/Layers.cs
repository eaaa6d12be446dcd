namespace Calretro.Game.Enemy {
    /// <summary>
    /// Layer masks: 8 enemies, 10 fatal static environment, 11 ground that emits, 12 areas where no
    /// zombie is put, 13 crash props.
    /// </summary>
    public static class Layers {
        public static readonly int MASK_ENEMY = 1 << 8;
        public static readonly int MASK_ENVIRONMENT_STATIC = 1 << 10;
        public static readonly int MASK_ENVIRONMENT_EMIT = 1 << 11;
        public static readonly int MASK_NO_ZOMBIE_AREA = 1 << 12;
        public static readonly int MASK_ENVIRONMENT_CRASH = 1 << 13;
    }
}
