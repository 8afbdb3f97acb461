/// <summary>
/// Builds the effect objects that a skill config names for one player and reports whether they
/// still run. Begin starts them, Update drives them until none is running, and End only clears
/// IsRunning.
/// </summary>
public class Skill
{
    private SkillConfig cfg;
    private Player player;

    public System.Collections.Generic.List<Effect> Effects = new System.Collections.Generic.List<Effect>();

    public Skill(SkillConfig cfg, Player player) {
        this.cfg = cfg;
        this.player = player;
        for (int i = 0; i < cfg.EffectConfigs.Count; i++) {
            // Names outside these cases add no effect. A config with only unknown names therefore
            // yields an empty list, whose Begin returns true and whose first Update ends the
            // skill.
            switch (cfg.EffectConfigs[i].EffectName) {
            case "ThrowBall":
                Effects.Add(new ThrowBall(cfg.EffectConfigs[i], player));
                break;
            case "Stealth":
                Effects.Add(new Stealth(cfg.EffectConfigs[i], player));
                break;

            case "ApplyBuff":
                Effects.Add(new ApplyBuff(cfg.EffectConfigs[i], player));
                break;
            case "Jump":
                Effects.Add(new Jump(cfg.EffectConfigs[i], player));
                break;
            case "ApplySelfBuff":
                Effects.Add(new ApplySelfBuff(cfg.EffectConfigs[i], player));
                break;

            case "FireBullet":
                Effects.Add(new FireBullet(cfg.EffectConfigs[i], player));
                break;


            }
        }
    }
    public bool IsRunning
    {
        get;
        set;
    }
    public bool Begin() {

        bool flag = true;
        for (int i = 0; i < Effects.Count; i++) {
            // && short-circuits: once one effect's Begin returns false, the Begin of each later
            // effect is not called.
            flag = flag && Effects[i].Begin();
        }
        IsRunning = flag;
        return IsRunning;

    }
    public void Update() {
        if (IsRunning) {
            bool flag = false;
            for (int i = 0; i < Effects.Count; i++) {
                Effects[i].Update();
                // Update runs before the ||, so every effect updates even after one is found
                // running.
                flag = flag || Effects[i].IsRunning;
            }
            if (!flag) {
                End();
            }
        }
    }
    public void End() {
        IsRunning = false;
    }

}
